/*
 * Sets up and runs the fishing scene's background for the teaching mode, including the full-screen
 * freeze effect and the boss camera. The constructor finds the main camera, five gun cameras, the
 * boss camera and the gun camera by object name, then gives the main camera a fixed pose and
 * copies that pose to the others. FirstBG must run before ReadyChangeTollGate, because a
 * background change works on the current background's material. Update is called once per frame
 * from outside: it always advances the freeze effect, and while a change is running it counts
 * frames, moves a wave effect and feeds its position into a scroll shader, so the new background
 * sweeps across the old one. On the last frame the new background replaces the old one. Boss
 * appear and disappear calls keep a count that switches the boss camera on and off.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.Util;
using Happy_BuYu;
using Happy_BuYus.Util;
namespace Happy_BuYu.NewComerTeach 
{
    /// <summary>
    /// 换场景时，场景背景图切换和场景移动功能模块。
    /// 滚动方式的核心是改变贴图的uv值
    /// </summary>
    public class Teach_BackGroundContain
    {
        /// <summary>
        /// Local start position of the wave effect under the background container; HandleWave adds
        /// 0.36 on x each frame from here.
        /// </summary>
        public Vector3 m_waveStartPos = new Vector3(-16.5f, -99f, 5.9f);
        public const string CHANGE_BACK_GROUND = "ChangeBackGround";
        //开始延迟换背景序列波的时间
        public const int DELAY_CHANGE_TOLLGATE_WAVE_TIME = 40;
        //开始延期换背景时间
        public const int DELAY_CHANGE_TOLLGATE_TIME = 50;
        //换背景的时间
        public const int CHANGE_TOLLGATE_Change_Bg = 90;
        //结束换背景的时间
        public const int CHANGE_TOLLGATE_END_TIME = 150;
        /// <summary>
        /// Set by the constructor to the most recently built instance, so other code can reach this
        /// object without holding a reference.
        /// </summary>
        public static Teach_BackGroundContain m_Instance;

        private float m_restFishCameraMove = 0.195f;
        private float m_restFishCameraRect = 0.02f; 
        /// <summary>
        /// Created in the scene when the instance is built; every background, the freeze effect and
        /// the quality component are placed under it.
        /// </summary>
        private GameObject m_bgContain = new GameObject("bgContain");
        /// <summary>
        /// The same local position, Euler rotation and scale are given to every background by GetBg
        /// and GetRandomBg, so the incoming background lines up exactly with the current one.
        /// </summary>
        private Vector3 m_bgPosition = new Vector3(0f, -97.5f, 15f);
        private Vector3 m_bgRot = new Vector3(0f, 180, 0f);
        private Vector3 m_bgScale = new Vector3(2.95f, 2.9f, 1);
        /// <summary>
        /// Pose given to the main camera in the constructor and then copied to every other camera.
        /// </summary>
        private Vector3 pos_MainCamera = new Vector3(0, -97.3f, -30);
        private float rotX_MainCamera = 0;
        private float fieldOfView_MainCamera = 25;
        private Rect m_rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// 获取主摄像机,用于进一步获得主摄像机的坐标位置等信息
        /// </summary>
        public Camera fishMainCamera;
        /// <summary>
        /// 获取炮1摄像机,用于进一步获得炮1摄像机的坐标位置等信息
        /// </summary>
        public Camera oneCamera;
        /// <summary>
        /// 获取炮2摄像机,用于进一步获得炮2摄像机的坐标位置等信息
        /// </summary>
        public Camera twoCamera;
        /// <summary>
        /// 获取炮3摄像机,用于进一步获得炮3摄像机的坐标位置等信息
        /// </summary>
        public Camera threeCamera;
        /// <summary>
        /// 获取炮4摄像机,用于进一步获得炮4摄像机的坐标位置等信息
        /// </summary>
        public Camera fourCamera;
        /// <summary>
        /// 获取炮5摄像机,用于进一步获得炮5摄像机的坐标位置等信息
        /// </summary>
        public Camera fiveCamera;
        /// <summary>
        /// 获取鱼的摄像机,用于摄像机的移动等等
        /// </summary>
        private Camera fishBossCamera;
        /// <summary>
        /// 开炮时观察的摄像机
        /// </summary>
        private Camera fishGunCamera;
        /// <summary>
        /// 进来boss的数量,几条boss只剩一条的时候关闭此摄像机
        /// </summary>
        private int m_iFishBossNum;
        /// <summary>
        /// 当前背景
        /// </summary>
        private GameObject m_curBg;
        /// <summary>
        /// Filled by FirstBG; during a change its shader is switched to the scroll shader and its
        /// _xPos is driven every frame.
        /// </summary>
        private Material m_curBg_m;
        /// <summary>
        /// 下个背景
        /// </summary>
        private GameObject m_nextBg;
        /// <summary>
        /// Only assigned on frame 1 of a change, so HandleWave, which starts at frame 40, always
        /// finds it set.
        /// </summary>
        private Material m_nextBg_m;

        /// <summary>
        /// Frames since ReadyChangeTollGate, compared with the constants above: wave moves from 40,
        /// background work from 50, wave removed at 150, swap at 151.
        /// </summary>
        private int m_iUpdateCount;
        /// <summary>
        /// True only while a background change runs; Update skips wave and background work while it
        /// is false.
        /// </summary>
        private bool m_bStart;

        private GameObject m_changeEffect;
        private GameObject m_globalLight;

        //冰冻时间点
        private int _iLastFrame;
        /// <summary>
        /// The play phase counts Update calls up to _iLastFrame; the stop phase that follows counts
        /// down m_fWaitStopTime in seconds.
        /// </summary>
        private bool m_bPlayScreenFreeze;
        private bool m_bStopScreenFreeze;
        private int m_iPlayScreenFreezeCnt;
        /// <summary>
        /// Seconds the reversed animation gets before the effect is hidden; StopScreenFreeze resets
        /// it to 1 each time.
        /// </summary>
        private float m_fWaitStopTime = 1f;
        private GameObject m_screenFreezeEffect;
        private GameObject m_screenFreezeParticle;
        private Shader m_supportLight;
        private Shader m_orgine;
        //当前背景图
        private int curBgNum = 0;
        //可选的背景图
        private int[] bgNumArr = new int[] {1,2,3,4};
		/// <summary>
		/// GameObject.Find only returns active objects, so each named camera must be active in the
		/// scene when this runs, or GetComponent is called on null.
		/// </summary>
		public Teach_BackGroundContain()
        {
            m_Instance = this;

            fishMainCamera = GameObject.Find("FishMainCamera").GetComponent<Camera>();
            oneCamera = GameObject.Find("FishOneCamera").GetComponent<Camera>();
            twoCamera = GameObject.Find("FishTwoCamera").GetComponent<Camera>();
            threeCamera = GameObject.Find("FishThreeCamera").GetComponent<Camera>();
            fourCamera = GameObject.Find("FishFourCamera").GetComponent<Camera>();
            fiveCamera = GameObject.Find("FishFiveCamera").GetComponent<Camera>();
            fishBossCamera = GameObject.Find("FishBossCamera").GetComponent<Camera>();
            fishGunCamera = GameObject.Find("FishGunCamera").GetComponent<Camera>();
            // The boss camera starts hidden and is shown only by FishBossAppear.
            fishBossCamera.gameObject.SetActive(false);
            //设置正常的摄像机位置
            fishMainCamera.transform.position = new Vector3(pos_MainCamera.x, pos_MainCamera.y, pos_MainCamera.z);
            fishMainCamera.transform.rotation = Quaternion.Euler(new Vector3(rotX_MainCamera, 0, 0));
            fishMainCamera.fieldOfView = fieldOfView_MainCamera;
            //设置以后背景的正常摄像机位置
            oneCamera.transform.position = fishMainCamera.transform.position;
            oneCamera.transform.rotation = fishMainCamera.transform.rotation;
            oneCamera.fieldOfView = fishMainCamera.fieldOfView;
            //设置以后背景的正常摄像机位置
            twoCamera.transform.position = fishMainCamera.transform.position;
            twoCamera.transform.rotation = fishMainCamera.transform.rotation;
            twoCamera.fieldOfView = fishMainCamera.fieldOfView;
            //设置以后背景的正常摄像机位置
            threeCamera.transform.position = fishMainCamera.transform.position;
            threeCamera.transform.rotation = fishMainCamera.transform.rotation;
            threeCamera.fieldOfView = fishMainCamera.fieldOfView;
            //设置以后背景的正常摄像机位置
            fourCamera.transform.position = fishMainCamera.transform.position;
            fourCamera.transform.rotation = fishMainCamera.transform.rotation;
            fourCamera.fieldOfView = fishMainCamera.fieldOfView;
            //设置以后背景的正常摄像机位置
            fiveCamera.transform.position = fishMainCamera.transform.position;
            fiveCamera.transform.rotation = fishMainCamera.transform.rotation;
            fiveCamera.fieldOfView = fishMainCamera.fieldOfView;
            //设置以后背景的正常摄像机位置
            fishBossCamera.transform.position = fishMainCamera.transform.position;
            fishBossCamera.transform.rotation = fishMainCamera.transform.rotation;
            fishBossCamera.fieldOfView = fishMainCamera.fieldOfView;
        }

        /// <summary>
        /// 调整摄像机的角度
        /// </summary>
        public void AdjustCameraBg()
        {
            Teach_PlayerNode bgPlayerNode = Teach_PlayerNode.m_instance;
            // For display positions 2 and 3, the gun camera looks straight down (X 90) and is
            // turned 180 degrees around Y.
            if (bgPlayerNode.m_iDisplayPos == 2 || bgPlayerNode.m_iDisplayPos == 3)
            {
                fishGunCamera.transform.rotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
            }
            // Adds a BY_QualityRegulator component to the background container on each call.
            BY_QualityRegulator l_bg = m_bgContain.AddComponent<BY_QualityRegulator>();
        }
        /// <summary>
        /// 开始阶段处理
        /// </summary>
        public void FirstBG()
        {
            // GetBg chooses the prefab from the saved background number or from the room type.
            BY_GameTableItem m_tableItem = (GDUtil.tableItem as BY_GameTableItem);
            m_curBg = GetBg(m_tableItem.m_iTollGateId);
            // The material must be cached here, because HandleBg switches its shader on frame 1 of
            // a change.
            m_curBg_m = m_curBg.GetComponent<Renderer>().material;
        }
        /// <summary>
        /// 开始冰冻处理
        /// </summary>
        /// <param name="iLastFrame">激活帧数</param>
        public void PlayScreenFreeze(int iLastFrame)
        {
            // The effect is instantiated only on the first call; later calls re-activate it and
            // restart the animation.
            if (m_screenFreezeEffect == null)
            {
                m_screenFreezeEffect = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/effect/playerSkill/prefab/skill_eff_bingdong", true)) as GameObject; //冰冻动效 
                m_screenFreezeEffect.transform.position = Vector3.zero;
                m_screenFreezeEffect.transform.rotation = Quaternion.identity;
                m_screenFreezeEffect.transform.parent = m_bgContain.transform;
            }
            // The duration counts Update calls, not seconds. Resetting the counter gives a
            // repeated freeze its full length even if one is already running.
            _iLastFrame = iLastFrame;
            m_bPlayScreenFreeze = true;
            m_bStopScreenFreeze = false;
            m_iPlayScreenFreezeCnt = 0;
            m_screenFreezeEffect.SetActive(true);
            Animation anim = m_screenFreezeEffect.transform.GetComponentInChildren<Animation>();
            // Plays eff_jiebing forward at speed 2; StopScreenFreeze plays the same clip at -2, so
            // it runs backward.
            BY_GameObjectUtil.PlayAni(anim, "eff_jiebing", 2f, true);
        }
        /// <summary>
        /// 开始停止的处理
        /// </summary>
        public void StopScreenFreeze()
        {
            // Needs PlayScreenFreeze to have run at least once, because m_screenFreezeEffect is
            // only created there.
            m_bPlayScreenFreeze = false;
            m_bStopScreenFreeze = true;
            m_iPlayScreenFreezeCnt = 0;
            // The backward animation gets one second before HandleFreezeEff deactivates the
            // effect.
            m_fWaitStopTime = 1f;
            Animation anim = m_screenFreezeEffect.transform.GetComponentInChildren<Animation>();
            BY_GameObjectUtil.PlayAni(anim, "eff_jiebing", -2f, false);
        }
        /// <summary>
        /// 开始准备替换背景
        /// </summary>
        public void ReadyChangeTollGate()
        {
            BY_GameTableItem m_tableItem = (GDUtil.tableItem as BY_GameTableItem);
            // Starting the counter at 0 makes the first Update count 1, which is the frame on
            // which HandleBg creates the next background.
            m_bStart = true;
            m_iUpdateCount = 0;
            // A new wave effect is created for each change and placed under the current
            // background's parent; HandleWave destroys it from frame 150 on.
            m_changeEffect = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/xiuyuqi", true)) as GameObject;
            m_changeEffect.SetActive(true);
            m_changeEffect.transform.parent = m_curBg.transform.parent;
            m_changeEffect.transform.localPosition = m_waveStartPos;
            m_changeEffect.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // The freeze effect runs on its own timeline, so it is advanced before the early
            // return and also works when no change is running.
            HandleFreezeEff();
            if (!m_bStart)
            {
                return;
            }
            // The counter rises before the handlers run, so they see 1 on the first frame after
            // ReadyChangeTollGate.
            m_iUpdateCount++;
            HandleWave();
            HandleBg();
        }
        /// <summary>
        /// 更新冰冻效果
        /// </summary>
        private void HandleFreezeEff()
        {
            if (m_bPlayScreenFreeze)
            {
                m_iPlayScreenFreezeCnt++;
                // With _iLastFrame 100, the 100th Update after PlayScreenFreeze switches to the
                // stop phase, and the countdown starts in that same frame.
                if (m_iPlayScreenFreezeCnt >= _iLastFrame)
                {
                    StopScreenFreeze();
                }
            }
            if (m_bStopScreenFreeze)
            {
                // The stop phase uses real time through Time.deltaTime, so its length in frames
                // depends on the frame rate.
                m_fWaitStopTime -= Time.deltaTime;
                if (m_fWaitStopTime <= 0f)
                {
                    m_bStopScreenFreeze = false;
                    m_screenFreezeEffect.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 处理修改波浪效果
        /// </summary>
        private void HandleWave()
        {
            // Frames 1 to 39 do nothing here. From 40 to 149 the wave moves right and sets the
            // shader position. From 150 on the effect is destroyed.
            if (m_iUpdateCount < DELAY_CHANGE_TOLLGATE_WAVE_TIME)
                return;
            if (m_iUpdateCount >= CHANGE_TOLLGATE_END_TIME)
            {
                UnityEngine.Object.Destroy(m_changeEffect);
                return;
            }
            if (m_iUpdateCount >= DELAY_CHANGE_TOLLGATE_WAVE_TIME && m_iUpdateCount <= DELAY_CHANGE_TOLLGATE_TIME)
            {
                m_changeEffect.transform.localPosition = m_changeEffect.transform.localPosition + new Vector3(0.36f, 0, 0);
            }
            else
            {
                m_changeEffect.transform.localPosition = m_changeEffect.transform.localPosition + new Vector3(0.36f, 0, 0);
            }
            // Maps the wave's x to the shader sweep. At the start, (-16.5 + 14.5) / 24 is about
            // -0.083. After n moves x is -16.5 + 0.36n, and the value reaches 1 once x is 9.5,
            // which is the 73rd move, on frame 112. Only the upper end is clamped.
            float iPos = (m_changeEffect.transform.localPosition.x + 14.5f) / 24f;

            if (iPos > 1)
            {
                iPos = 1;
            }
            // Both materials get the same position, so the edge between the two backgrounds stays
            // in step.
            m_nextBg_m.SetFloat("_xPos", iPos);
            m_curBg_m.SetFloat("_xPos", iPos);
        }
        /// <summary>
        /// 处理修改背景效果
        /// </summary>
        private void HandleBg()
        {
            // On frame 1 the next background is created, and both materials switch to the BgScroll
            // shader with _xPos 0. _Type 0 marks the incoming background and _Type 1 the current
            // one.
            if (m_iUpdateCount == 1)
            {
                m_nextBg = GetRandomBg();
                m_nextBg_m = m_nextBg.GetComponent<Renderer>().material;

                m_nextBg_m.shader = Shader.Find("Custom/Fish/BgScroll");
                m_nextBg_m.SetFloat("_Type", 0);
                m_nextBg_m.SetFloat("_xPos", 0);

                m_curBg_m.shader = Shader.Find("Custom/Fish/BgScroll");
                m_curBg_m.SetFloat("_Type", 1);
                m_curBg_m.SetFloat("_xPos", 0);
            }
            // Frames 2 to 150 need no further background work here; the sweep is done in
            // HandleWave.
            if (m_iUpdateCount < DELAY_CHANGE_TOLLGATE_TIME)
                return;
            // The swap happens on frame 151, one frame after the wave effect was destroyed, and
            // the change ends there.
            if (m_iUpdateCount > CHANGE_TOLLGATE_END_TIME)
            {
                m_bStart = false;
                if (m_nextBg != null)
                {
                    // DestroyImmediate removes the old background within this frame rather than at
                    // the end of the frame. The incoming one then becomes current and goes back to
                    // the FishBg shader.
                    UnityEngine.Object.DestroyImmediate(m_curBg);
                    m_curBg = m_nextBg;
                    m_curBg_m = m_curBg.GetComponent<Renderer>().material;
                    m_curBg_m.shader = Shader.Find("Custom/Fish/FishBg");
                }
                return;
            }
        }

        /// <summary>
        /// 获取背景
        /// </summary>
        private GameObject GetBg(int iTollGateId)
        {
            GameObject bgPrefab = null;
            // A saved background number above zero takes priority over the room type. It is also
            // stored in curBgNum, so the first random change avoids it.
            if (BY_GlobalData.rememberEquipFishSceneBgNum > 0)
            {
                bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_" + BY_GlobalData.rememberEquipFishSceneBgNum, true)) as GameObject;
                curBgNum = BY_GlobalData.rememberEquipFishSceneBgNum;
            }
            else
            {
                // Room types map to backgrounds 1 to 4; any room type not listed falls back to
                // background 2.
                switch ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType)
                {
                    case BY_GlobalData.ROOM_ID.ROOM_ID_XINSHOU:
                        bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_1", true)) as GameObject;
                        curBgNum = 1;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_CHUJI:
                        bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_2", true)) as GameObject;
                        curBgNum = 2;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJI:
                    case BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN:
                        bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_3", true)) as GameObject;
                        curBgNum = 3;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_GAOJI:
                    case BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH:
                        bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_4", true)) as GameObject;
                        curBgNum = 4;
                        break;
                    default:
                        bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_2", true)) as GameObject;
                        curBgNum = 2;
                        break;
                }
            }
            // Puts the background under the container with the shared local pose.
            bgPrefab.transform.parent = m_bgContain.transform;
            bgPrefab.SetActive(true);
            bgPrefab.transform.localPosition = m_bgPosition;
            bgPrefab.transform.rotation = Quaternion.Euler(m_bgRot);
            bgPrefab.transform.localScale = m_bgScale;
            return bgPrefab;
        }
        /// <summary>
        /// 获得随机背景
        /// </summary>
        /// <returns></returns>
        private GameObject GetRandomBg()
        {
            int[] backGroundArr = null;
            // Collects every number in bgNumArr except curBgNum; with curBgNum 3 this gives {1, 2,
            // 4}.
            for (int i = 0; i < bgNumArr.Length; i++)
            {
                if (curBgNum != bgNumArr[i])
                {
                    backGroundArr = Sdk.Tools.addToIntArr(backGroundArr, bgNumArr[i]);
                }
            }
            // Random.Range with int arguments leaves out the upper bound, so each remaining number
            // is equally likely; the value picked is the background number itself.
            int index = backGroundArr[UnityEngine.Random.Range(0, backGroundArr.Length)];
            curBgNum = index;
            GameObject bgPrefab = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_" + curBgNum, true)) as GameObject;
            bgPrefab.transform.parent = m_bgContain.transform;
            bgPrefab.SetActive(true);
            bgPrefab.transform.localPosition = m_bgPosition;
            bgPrefab.transform.rotation = Quaternion.Euler(m_bgRot);
            bgPrefab.transform.localScale = m_bgScale;
            return bgPrefab;
        }

        /// <summary>
        /// 当有boss出现时,进入boss镜头
        /// </summary>
        public void FishBossAppear()
        {
            // The counter lets bosses overlap: the camera is turned on only for the first boss and
            // turned off only when the last one leaves.
            m_iFishBossNum++;
            if (m_iFishBossNum == 1)
            {
                fishBossCamera.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// boss死亡时返回默认镜头
        /// </summary>
        public void FishBossDisAppear()
        {
            // Clamped at zero, so extra disappear calls do not push the count negative and delay
            // the next FishBossAppear.
            m_iFishBossNum--;
            if (m_iFishBossNum < 0)
            {
                m_iFishBossNum = 0;
            }
            if (m_iFishBossNum == 0)
            {
                fishBossCamera.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 预加载Prefab
        /// </summary>
        public static void PrefabLoad()
        {
            // Requests bg_1 through bg_5 and the wave prefab from AssetUtil without keeping the
            // returned objects.
            for (int i = 1; i < 6; i++)
            {
               AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/bg_" + i, true);
            }         
            AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, "Game/bg/prefab/xiuyuqi", true);      
        }
    }
}
