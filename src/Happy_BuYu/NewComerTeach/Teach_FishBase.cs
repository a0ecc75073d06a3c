/*
 * Drives one fish in the newcomer tutorial scene, from spawning through movement, being hit,
 * speaking, dying and being returned to the object pool. SetFishInfo must run first: it resets the
 * per-life fields, takes a body from the pool by m_key, gathers its collision and autofire bones,
 * caches the renderer and animation, and places the fish on its track. After that, Update runs
 * every frame and dispatches on m_fishStatus. Outside callers such as Dead, Hit, Attack and Call
 * request changes, and ChangeFishStatus approves or rejects them. The static per-type tables are
 * shared by every instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Util;
using Happy_BuYus.Util;
using PokerUtil;
using Sdk;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_FishBase : BY_IBumped
    {
        private const string TAG = "Teach_FishBase ";

        public const string FISH_OUT_BOARD = "fishOutBoard";
        public const string FISH_SPEAK = "fishSpeak";
        public const string FISH_POSITION_CHANGE = "fishPositionChange";
        public const string FISH_SPEAK_FINALY = "fishSpeakFinal";
        public const string FISH_ATTACK = "FishAttack";

        /// <summary>
        /// Keyed by fish type and shared across all instances. Dead-animation frame counts are
        /// cached the first time any fish of a type dies in HandleDead and are never recomputed.
        /// Hit-state frame counts are overwritten on every HandleHit.
        /// </summary>
        public static Dictionary<int, int> m_iTotalDeadTimes = new Dictionary<int, int>();						//每种鱼根据动画播放时间获得死亡动作总运行次数
        public static Dictionary<int, int> m_iTotalHitTimes = new Dictionary<int, int>();						//每种鱼根据动画播放时间被击后动作总运行次数
        public static Dictionary<int, int> m_iTotalShow1Times = new Dictionary<int, int>();						//每种鱼根据动画播放时间获得show进入鱼动作总运行次数
        public static Dictionary<int, int> m_iTotalShow2Times = new Dictionary<int, int>();						//每种鱼根据动画播放时间获得show离开鱼动作总运行次数
        public static Dictionary<int, Material> m_dicColorMaterial = new Dictionary<int, Material>();				//pool颜色材质池
        public static Shader m_hitShader = null;																	//受击效果shader
        public const int HIT_TIME = 5;																			//鱼受击效果时间

        public int m_iFishType = -1;																			//鱼种类
        public float m_fFishDepth = -98f;																		//鱼深度记录

        /// <summary>
        /// EnterScreenUpdate stays in ENTER_SCREEN_STATUS until m_iCurAppearTime reaches this
        /// count, then switches to NORMAL_FISH_STATUS.
        /// </summary>
        public int m_iAppearTimes;							//记录入场动画总次数
        private Material mat_Shan;							//交替闪动的材质球
        public int m_iTrackID;								//鱼路径编号
        public int m_iMainID = 0;							//鱼唯一标示符
        public int m_iSubID = 0;							//鱼子类标示符
        /// <summary>
        /// NormalUpdate adds these offsets to the track position only when m_iSubID &gt; 0, so the
        /// fish with sub ID 0 follows the raw track.
        /// </summary>
        public float m_iXMov = 0f;							//鱼X轴偏移量（因为鱼群中的鱼间距有调整）
        public float m_iYMov = 0f;							//鱼Y轴偏移量
        public float m_iZMov = 0f;							//鱼Z轴偏移量
        /// <summary>
        /// Interpolated track position computed each NormalUpdate and written straight to the
        /// body's localPosition.
        /// </summary>
        public float m_iX = 0f;								//鱼X轴当前位置
        public float m_iY = 0f;								//鱼Y轴当前位置
        public float m_iZ = 0;								//鱼Z轴当前位置
        public int m_iLastX = 0;							//鱼X轴最后位置
        public int m_iLastY = 0;							//鱼Y轴最后位置
        public int m_iLastZ = 0;							//鱼Z轴最后位置
        public int m_iDeadPos = -1;							//鱼死亡炮台位置
        /// <summary>
        /// Number of points on the current track. m_fNormalUpdateCountNum is a fractional cursor
        /// into it: the integer part picks the track point and the fraction blends toward the next
        /// point.
        /// </summary>
        public int m_iExistFrames = 0;						//鱼路径存在帧数
        public float m_fNormalUpdateCountNum;				//鱼路径轨迹推进帧数
        public int m_iLifeGoldValueConf = 0;				//鱼携带金币数

        public uint m_iDeadWithProInfo = 0;					//鱼死亡时，是否携带道具
        public uint m_iDeadWithProWeapon = 0;				//鱼死亡时，携带的道具武器类型
        public double m_dDeadReviseGapX = 0.0;				//鱼道具掉落时，与鱼主体的X距离
        public double m_dDeadReviseGapY = 0.0;
        public double m_dDeadReviseGapZ = 0.0;
        public float m_dAngleX = 0.0f;						//鱼运动时倾角
        public float m_dAngleY = 0.0f;
        public float m_dAngleZ = 0.0f;
        public int m_iGold = 0;								//鱼金币值
        public bool m_bGoldFountain = false;				//是否是因受到金币喷泉攻击而导致死亡
        public int m_lastAnimation = 0;
        public int m_lastSwimAnim = 0;
        /// <summary>
        /// Set from BY_GameGlobalParam.IsBossFish in SetFishInfo.
        /// </summary>
        public bool m_bGaintFish = false;					//是否是巨鱼
        /// <summary>
        /// Read by HandleUpdate every frame to choose the per-state update. Most changes go through
        /// ChangeFishStatus, but several update methods assign it directly.
        /// </summary>
        public FishStatus m_fishStatus = FishStatus.NORMAL_FISH_STATUS;		//鱼状态

        public GameObject m_pFishBodyInfo = null;			//鱼实体模型

#region player branch..
		/// <summary>
		/// If the prefab has no "autofire" or "realyAutofire" bone, SetFishInfo creates empty
		/// objects for them.
		/// </summary>
		public GameObject m_pAutoFirePos = null;			//鱼自动发射点
		public GameObject m_pRealyAutoFirePos = null;		//鱼实际自动发射点
		public BY_FishAnimInfo m_pAnimationInfo = null;		//鱼动画信息
		public Animation m_pAnimation = null;
#endregion

		protected bool m_bGlobalStop = false;
		/// <summary>
		/// Frame counters that are compared against the per-type totals in m_iTotalDeadTimes and
		/// m_iTotalHitTimes.
		/// </summary>
		protected int m_iCurDeadTime = 0;					//鱼死亡动作开始帧记录
		protected int m_iCurHitTime = 0;					//鱼受击动作开始帧记录
		private int m_iCurAppearTime = 0;					//鱼开始运行帧记录
		protected int m_iCurShowTime = 0;					//鱼show特效动作开始帧记录
		/// <summary>
		/// A cycling fish wraps its track cursor back to 0 instead of leaving the board. It leaves
		/// only when the table switches to ALL_FISH_LEAVE.
		/// </summary>
		public bool m_bCycle = false;						//鱼路径是否循环

		public MeshFilter m_mesh;
		/// <summary>
		/// HandleHit and the portal fade call m_fishRender.material, which in Unity gives the
		/// renderer its own material copy. LessenShaderChange assigns m_orginMaterial back so the
		/// renderer returns to the shared material.
		/// </summary>
		protected Renderer m_fishRender = null;				//鱼渲染材质数据，材质共享的
		protected Material m_orginMaterial = null;			//鱼身体模型的渲染材质信息，材质共享的
		protected Shader m_orginShader = null;				//鱼原始shader 共享的
		protected int m_iChangeHitTime;						//changeHittime对应shader变化时间
		protected bool m_bGroupSubFish;						//是否是鱼群
		public int motherMainID;							//母鱼ID

		/// <summary>
		/// NONE means no speech bubble is active. Any other value keeps SpeakUpdate counting
		/// m_iSpeakFrames down.
		/// </summary>
		protected FishSpeakType m_curSpeakType = FishSpeakType.NONE;		//鱼对话类型
		protected GameObject eff_jiansu;									//减速特效

		/// <summary>
		/// HandleHit tints the fish only when this counter has reached m_iHitEffTime. m_iHitEffTime
		/// is readonly and zero, and SetFishInfo sets this counter to it, so every hit qualifies.
		/// </summary>
		public int m_iLastHitTime = 0;
		public readonly int m_iHitEffTime = 0;

		/// <summary>
		/// Number of SpasticityUpdate frames to wait before HandleDead runs. Set only when Dead is
		/// called with a positive delay.
		/// </summary>
		protected int m_iDeadDelay;					//控制死亡动作延迟一段时间才播放，（相当于迷迷糊糊的感觉，并非跳水造成的）
		/// <summary>
		/// Stored together with m_bMan so that a delayed death can later call HandleDead with the
		/// same arguments.
		/// </summary>
		protected int m_iExtraMoney;				//死亡携带的额外奖励，一般没有
		protected bool m_bElectricDead = false;
		/// <summary>
		/// Shot ID, and whether it was a matched shot, copied from the table item at the moment of
		/// death; HandleDrop puts the shot ID on every drop.
		/// </summary>
		protected int m_iShotId;								//发射炮弹的id
		protected bool m_bLastMatchShot;						//是否匹配炮弹，用于双倍
		/// <summary>
		/// Filled by RecordDeadInfo from the table item's last-dead list. HandleDrop reads its prop
		/// and equipment fields.
		/// </summary>
		protected LogicFishDeadInfo m_lastDeadInfo = new LogicFishDeadInfo();
		/// <summary>
		/// The child of the body named by the fish type, found in InitShader. NormalUpdate tilts it
		/// for type 55.
		/// </summary>
		private Transform tm_FishType_2Lv = null;				//56,57置于inner_Fish下的层级列表
		private Transform tm_eff_show_0 = null;					//inner_Fish下的effshow特效的层级
		private Transform tm_eff_show_1 = null;					//inner_Fish下的effshow特效的层级

		/// <summary>
		/// Portal-effect state, used only by fish on tracks 6001 to 6250. State 1 is set in
		/// SetFishInfo. NormalUpdate switches to 2 at chuansong_Play_xiaosiAnim_Frame and back to 0
		/// at chuansong_xiaosi_Frame. Alpha rises by 0.03 per frame from 0, so it reaches 1 after
		/// 34 frames (34 × 0.03 = 1.02, clamped to 1).
		/// </summary>
		public GameObject eff_chuansong = null;
		public float chuansong_alpha = 0f;
		public Animator chuansong_animator = null;
		public int rememberChuansongChuXian_Frame = 0;
		public int chuansong_Play_xiaosiAnim_Frame = 55;
		public int chuansong_xiaosi_Frame = 120;
		public int chuanSong_state = 0;				//1.创建传送门出现 2.判断消失的时间 3.改立绘的透明

        /// <summary>
        /// If this is null or its rotation is 1, NormalUpdate applies the track angles to the body;
        /// otherwise the body keeps its current rotation.
        /// </summary>
        private FishAttribute attribute;						//鱼属性
        private BY_GameTableItem tableItem;					// TableItem
        private BY_GameGlobalParam globalParam;				// 全局数据

        public Animation eff_special_56_Fish_light = null;

		/// <summary>
		/// Helper object created by OnTimeOutCallBack so that the photo sound for type 55 plays a
		/// second time.
		/// </summary>
		private GameObject go_Invoke_PlayPaiZhaoMusic = null;						//用于播放松鼠拍照音效的物体

        protected Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject> m_dicSpeStatus = new Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject>();
        public BY_FishTrack m_trackFish = new BY_FishTrack();								//鱼飞行轨迹类
        public Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();//鱼发射子弹信息队列
        /// <summary>
        /// Prefab path used both to take the body from the pool and to give it back in Destory. It
        /// must not change between those two calls.
        /// </summary>
        protected string m_key = string.Empty;												//鱼模型key
        /// <summary>
        /// Records the divisor last passed to ChangeSpeed.
        /// </summary>
        private int m_iGlobalUpdateInteral = 1;												//鱼的全局update时间
        /// <summary>
        /// Screen-space hit outline rebuilt by ComputeCollisionPoint from the 3D bones in
        /// m_lisCollsion3dPoint. Both lists are emptied on death and out-board, so GetCollision
        /// returns an empty list afterward.
        /// </summary>
        protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();	//碰撞点
        protected List<Transform> m_lisCollsion3dPoint = new List<Transform>();				//三维碰撞点引用
        /// <summary>
        /// Frames left for the current speech bubble: 60 for hit, no-hit and dead speech, 160 for
        /// normal speech.
        /// </summary>
        protected int m_iSpeakFrames = 60;
        /// <summary>
        /// Animation that was playing when the fish froze; HandleRemoveFreezeStatus plays it again.
        /// </summary>
        protected string m_freezeBeforeAnimName = string.Empty;
        /// <summary>
        /// When false, HandleDead returns before HandleDrop, so no rewards are spawned.
        /// </summary>
        protected bool m_bMan = true;

        public Teach_FishBase()
        {
        }

        /// <summary>
        /// Prepares the fish for a new life and returns true when it is ready to update. It returns
        /// false when no body can be obtained, and also when the pool manages this fish type's
        /// animation. Values from fishGeneralInfo overwrite the reset defaults.
        /// </summary>
        public virtual bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
			// Cached here; Update fetches it again if it is still null.
			tableItem = GDUtil.tableItem as BY_GameTableItem;

            //归0
            m_iX = 0;
            m_iY = 0;
            m_iZ = 0;
            m_iLastX = 0;
            m_iLastY = 0;
            m_iLastZ = 0;
            m_fFishDepth = -98f;
            m_dAngleX = 0;
            m_dAngleY = 0;
            m_dAngleZ = 0;
            m_iDeadPos = -1;
            m_iDeadWithProInfo = 0;
            m_iDeadWithProWeapon = 0;
            m_dDeadReviseGapX = 0;
            m_dDeadReviseGapY = 0;
            m_dDeadReviseGapZ = 0;
            m_lastAnimation = 0;
            m_lastSwimAnim = 0;
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;

            if (fishGeneralInfo != null)
            {
                m_iMainID = fishGeneralInfo.iMainID;
                m_iSubID = fishGeneralInfo.iSubID;
                m_iFishType = fishGeneralInfo.iFishType;
                m_iTrackID = fishGeneralInfo.iTrackID;
                m_bCycle = fishGeneralInfo.bCycle;
                m_bGroupSubFish = fishGeneralInfo.bGroupSubFish;
                motherMainID = fishGeneralInfo.motherMainID;
            }
			globalParam = GDUtil.globalParams as BY_GameGlobalParam;

            // Initial gold value. RecordDeadInfo may replace it with the tax-free amount when the
            // fish dies.
            m_iGold = BY_FishProfiles.GetFishGoldNum(m_iFishType);
            m_iCurDeadTime = 0;
            m_iCurHitTime = 0;
            m_iCurAppearTime = 0;
            m_bGlobalStop = false;
            m_bGoldFountain = false;
            // Starts the hit counter at the threshold so that the first hit of this life tints the
            // fish.
            m_iLastHitTime = m_iHitEffTime;
            m_curSpeakType = FishSpeakType.NONE;
            m_iSpeakFrames = 60;

            if (fishGeneralInfo != null)
            {
                m_iXMov = fishGeneralInfo.iXMov;
                m_iYMov = fishGeneralInfo.iYMov;
                m_iZMov = fishGeneralInfo.iZMov;
            }

            attribute = BY_FishProfiles.GetFishAttri(m_iFishType);
            // The key must be set before GetFishBody, because the pool looks up the body by it.
            m_key = GetKey();

            // Destory clears m_pFishBodyInfo, so after a destroy a fresh body is pulled from the
            // pool. A body that is already assigned is reused as it is.
            if (m_pFishBodyInfo == null)
            {
                m_pFishBodyInfo = GetFishBody();
            }

            if (m_pFishBodyInfo == null)
            {
                Debug.LogError(TAG + "获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
                return false;
            }

            // A pooled body can come back shrunk by DeadUpdate and pushed 0.7 along z by
            // HandleDead. Resetting scale, position and rotation undoes both.
            m_pFishBodyInfo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_pFishBodyInfo.SetActive(true);
            m_pFishBodyInfo.transform.localPosition = Vector3.zero;
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);

			// Types 55 and 56 are drawn by the background's fourCamera. Their layer must match,
			// and every screen projection in this class uses that camera for them.
			if(IsFourCameraLook() == true)
			{
				BY_GameObjectUtil.SetLayer(m_pFishBodyInfo.transform,"Fish4");
			}

			Transform tmSpeStatus = null;
            // The freeze effect bone starts hidden on each spawn.
            tmSpeStatus = TransforUtil.GetBone("eff_fish_bingdong", m_pFishBodyInfo.transform);
            if (tmSpeStatus != null)
            {
                tmSpeStatus.gameObject.SetActive(false);
            }

            tmSpeStatus = TransforUtil.GetBone("eff_jiansu", m_pFishBodyInfo.transform);
            if (tmSpeStatus != null)
            {
                eff_jiansu = tmSpeStatus.gameObject;
                eff_jiansu.SetActive( false );
            }

            m_bGaintFish = BY_GameGlobalParam.IsBossFish(m_iFishType);

            Transform tmCollision = null;
            m_lisCollisionPoint.Clear();
            m_lisCollsion3dPoint.Clear();
            // Gathers bones named Collsion0 to Collsion9 and stops at the first missing index. For
            // example, if Collsion0 to Collsion3 exist and Collsion4 does not, only 4 points are
            // kept, even if Collsion5 exists.
            for (int i = 0; i < 10; i++)
            {
                tmCollision = TransforUtil.GetBone("Collsion" + i, m_pFishBodyInfo.transform);
                if (tmCollision == null)
                {
					break;
                }
                m_lisCollsion3dPoint.Add(tmCollision);
            }

            tmCollision = TransforUtil.GetBone("autofire", m_pFishBodyInfo.transform);
            if( tmCollision == null )
            {
                // The fallback autofire point is parented beside Collsion0, so a prefab without an
                // autofire bone must have at least Collsion0, or indexing element 0 of the empty
                // list throws.
                m_pAutoFirePos = new GameObject("autofire");
                m_pAutoFirePos.transform.parent = m_lisCollsion3dPoint[ 0 ].transform.parent;
                m_pAutoFirePos.transform.localPosition = Vector3.zero;
            }
            else
            {
                m_pAutoFirePos = tmCollision.gameObject;
            }

            tmCollision = TransforUtil.GetBone( "realyAutofire" , m_pFishBodyInfo.transform );
            if( tmCollision == null )
            {
                m_pRealyAutoFirePos = new GameObject( "realyAutofire" );
                m_pRealyAutoFirePos.transform.parent = m_pAutoFirePos.transform.parent;
                // Placed 0.2 further along local z than the autofire point.
                m_pRealyAutoFirePos.transform.localPosition = m_pAutoFirePos.transform.localPosition + new Vector3( 0f , 0f , 0.2f );//真实向后拉一点
            }
            else
            {
                m_pRealyAutoFirePos = tmCollision.gameObject;
            }

            // InitShader must run before the portal block below, which writes _Alpha through
            // m_fishRender.
            DisplayAppearEffect();
            InitShader();

            // For a cycling fish that joins mid-track, the server frame is reduced modulo the
            // track length. For example, a 500-point track and frame 1230 give a start index of
            // 230.
            if (m_bCycle && fishGeneralInfo.iNowFrameIndex != 0)
            {
                m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish);
                m_iExistFrames = m_trackFish.GetTrackPointSize();
                fishGeneralInfo.iNowFrameIndex = fishGeneralInfo.iNowFrameIndex % m_iExistFrames;
            }

            m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish);
            m_iExistFrames = m_trackFish.GetTrackPointSize();
            // The track cursor starts at the frame index supplied in fishGeneralInfo.
            m_fNormalUpdateCountNum = fishGeneralInfo.iNowFrameIndex;

			//替换下特殊发光动画
			if(m_iFishType == 58)
			{
				// For type 58, a light animation is taken from the "eff_special/56_fx" child if it
				// exists.
				Transform tm_eff_special_56_Fish = m_pFishBodyInfo.transform.FindChild("eff_special/56_fx");
				if(tm_eff_special_56_Fish != null)
				{
					eff_special_56_Fish_light = tm_eff_special_56_Fish.GetComponent<Animation>();
				}
			}
            // Registers this fish with the shared animation manager. Destory and the early-return
            // path below unregister it again with Clear.
            InitAnim();

			//添加飞机和青鱼的扑腾效果
			if(m_iFishType == 29)
			{
				Teach_FishJumpAnim jumpAnim = m_pFishBodyInfo.GetComponent<Teach_FishJumpAnim>();
				if(jumpAnim == null)
				{
					jumpAnim =m_pFishBodyInfo.AddComponent<Teach_FishJumpAnim>();
					jumpAnim.Init(this);
				}
			}
			else if(m_iFishType == 27)
			{
				Teach_FishDianManHideAnim hideAnim = m_pFishBodyInfo.GetComponent<Teach_FishDianManHideAnim>();
				if(hideAnim == null)
				{
					hideAnim =m_pFishBodyInfo.AddComponent<Teach_FishDianManHideAnim>();
					hideAnim.Init(this);
				}
			}

            // In low-effect quality mode, the special and slow-down effect children are switched
            // off.
            if (BY_QualityRegulator.isLowerEffect)
            {
				Transform tm_fish_special = m_pFishBodyInfo.transform.FindChild("eff_special");
				Transform tm_fish_jiansu = m_pFishBodyInfo.transform.FindChild("eff_jiansu");
				if(tm_fish_special != null)
				{
					tm_fish_special.gameObject.SetActive(false);
				}
				if(tm_fish_jiansu!= null)
				{
					tm_fish_jiansu.gameObject.SetActive(false);
				}
            }

			// Portal-track fish start fully transparent; NormalUpdate fades them in while the
			// portal effect plays.
			if (m_iTrackID >= 6001 && m_iTrackID <= 6250)
			{
				chuanSong_state = 1;
				chuansong_alpha = 0;
				m_fishRender.material.SetFloat("_Alpha", chuansong_alpha);
			}

			//万能怪鱼动画控制放在了鱼池中，而非鱼身
			if(globalParam.NoNeedAniManageFish(m_iFishType))
			{
				Teach_FishContain.m_animManage.Clear(this);
				return false;
			}

            // The first speech roll of the fish's life. It may leave m_curSpeakType at NONE if the
            // roll matches no entry.
            HandleSpeak(FishSpeakType.NORMAL);
            return true;
        }

        protected virtual string GetKey()
        {
            // Pool path built from the type number, for example type 29 gives
            // "Game/fish/prefab/29".
            return "Game/fish/prefab/" + m_iFishType;
        }

        protected virtual void InitShader()
        {
			//和万能怪鱼一样的代码，一般鱼都是拿inner_Fish的孩子（类型编号）命名的东西开刀
			tm_FishType_2Lv = m_pFishBodyInfo.transform.FindChild(m_iFishType+string.Empty);
			Transform tm_FishType_1Lv = tm_FishType_2Lv.FindChild(m_iFishType + string.Empty);
			m_fishRender = tm_FishType_1Lv.GetComponent<Renderer>();

            if (m_fishRender != null)
            {
                if (m_fishRender.sharedMaterial == null)
                {
                    return;
                }

                // The shared material and shader are kept so they can be restored after tinting or
                // fading.
                m_orginMaterial = m_fishRender.sharedMaterial;
                m_orginShader = m_fishRender.sharedMaterial.shader;

                m_mesh = m_fishRender.GetComponent<MeshFilter>();
            }
            else if( CPrint.isPrint == true )
            {
                Debug.LogWarning(TAG + "鱼" + m_iFishType + "缺少Renderer组件");
            }
        }

        protected virtual void InitAnim()
        {
            if (m_pAnimation == null)
            {
				// The Animation component is looked up only once per instance, on the child named
				// by the fish type.
				m_pAnimation  = m_pFishBodyInfo.transform.FindChild(m_iFishType+string.Empty).GetComponent<Animation>();
            }
			Teach_FishContain.m_animManage.Register(this, OnPlayedCallBackFishAni);
			// Registration with the manager must happen before ChangeSpeed and Play, which address
			// this fish through the manager.
			ChangeSpeed (1);
			Teach_FishContain.m_animManage.Play (this, Teach_FishAnimManage.actNameArr_FishAniAct [0]);
        }

        public void Update()
        {
			// The table item and global parameters are fetched again if SetFishInfo has not cached
			// them.
			if(tableItem == null)
			{
				tableItem = GDUtil.tableItem as BY_GameTableItem;
			}
			if(globalParam == null)
			{
				globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			}
            // While the status data marks this fish as paused, only the hit timer and the
            // show-state collision outline are updated; movement and speech stop.
            if( tableItem.m_fishSpeStatusData.GetPause( m_iMainID , m_iSubID ) == true )
            {
                HandlePauseUpdate();
                ShowUpdate();
                return;
            }

            HandleUpdate();
        }

        /// <summary>
        /// RecordDeadInfo always runs first so the drop data is captured at call time. With a
        /// positive delay the fish enters SPASTICITY_FISH_STATUS, and SpasticityUpdate later calls
        /// HandleDead with the stored arguments. The base ChangeFishStatus has no rule for
        /// DEAD_FISH_STATUS, so here the check can fail only in an override.
        /// </summary>
        public virtual void Dead(bool bMan, int iExtraMoney, int iDeadDelay = 0)
        {
            RecordDeadInfo(bMan,iExtraMoney);
			if ( iDeadDelay > 0 )
			{
                m_fishStatus = FishStatus.SPASTICITY_FISH_STATUS;

				m_iDeadDelay = iDeadDelay;

				return;
			}
            if (ChangeFishStatus(FishStatus.DEAD_FISH_STATUS) == false)
            {
                return;
            }
            m_iDeadDelay = 0;
            HandleDead(m_bMan, m_iExtraMoney);
        }
        protected int m_iLastPos=-1;
        protected int m_iLastBetValue=-1;
		/// <summary>
		/// Copies seat, bet and shot data from the table item. It then scans the last-dead list for
		/// the entry whose main and sub IDs match this fish. If several entries match, the last one
		/// wins; if none matches, m_lastDeadInfo is left unchanged. The collision lists are emptied
		/// so the dying fish has no hit outline.
		/// </summary>
		private void RecordDeadInfo(bool bMan, int iExtraMoney)
        {
            var tabItem= GDUtil.tableItem as BY_GameTableItem;
            m_iLastPos = tabItem.m_iLastPos;
            m_iLastBetValue = tabItem.m_iLastBetValue;
            //发射炮弹的id
            m_iShotId = tabItem.m_iLastShotId;
            //是否匹配炮弹，用于双倍
            m_bLastMatchShot = tabItem.m_bLastMatchShot;
            var tfDeadInfo = tabItem.m_lisLastDeadFishInfo;
            for (var i = 0; i < tfDeadInfo.Count;i++)
            {
                if (tfDeadInfo[i].iMainID==this.m_iMainID&&tfDeadInfo[i].iSubID==this.m_iSubID)
			    {
                    m_lastDeadInfo.iMainID = tfDeadInfo[i].iMainID;//鱼ID
                    m_lastDeadInfo.iSubID = tfDeadInfo[i].iSubID;//鱼标示
                    m_lastDeadInfo.iFishType = tfDeadInfo[i].iFishType;//鱼类型
                    m_lastDeadInfo.iPropOneId = tfDeadInfo[i].iPropOneId;//掉道具编号
                    m_lastDeadInfo.iPropOneNum = tfDeadInfo[i].iPropOneNum;//获得道具个数
                    m_lastDeadInfo.iPropOneClickId = tfDeadInfo[i].iPropOneClickId;//打中鱼发射炮ID
                    m_lastDeadInfo.iPropTwoId = tfDeadInfo[i].iPropTwoId;//掉道具编号
                    m_lastDeadInfo.iPropTwoNum = tfDeadInfo[i].iPropTwoNum;//获得道具个数
                    m_lastDeadInfo.iPropTwoClickId = tfDeadInfo[i].iPropTwoClickId;//打中鱼发射炮ID
                    m_lastDeadInfo.iEquipmentID = tfDeadInfo[i].iEquipmentID;//武器编号
                    m_lastDeadInfo.iEquipClickID = tfDeadInfo[i].iEquipClickID;//武器赠送者ID
                    m_lastDeadInfo.iExtraGoldNum = tfDeadInfo[i].iExtraGoldNum;//额外金币
                    m_lastDeadInfo.sPropID1Extra = tfDeadInfo[i].sPropID1Extra;
                    m_lastDeadInfo.sPropID2Extra = tfDeadInfo[i].sPropID2Extra;
				    m_lastDeadInfo.bDoubleMatchScore = tfDeadInfo[i].bDoubleMatchScore;
                }
            }
            m_bMan = bMan;
			m_iExtraMoney = iExtraMoney;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
            // When the last kill was tax-free, the value paid out in HandleDrop becomes the
            // untaxed gold amount.
            if (tabItem.m_bIsLastFreeTax)
            {
                m_iGold = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType);
            }
        }

        /// <summary>
        /// Both the target check and the status change must pass before HandleAttack runs.
        /// </summary>
        public void Attack(int iTarget, int iShotId, int iShotType)
        {
            if (AttackTargetCheck(iTarget) == false)
            {
                return;
            }
            if (ChangeFishStatus(FishStatus.ATTACK_FISH_STATUS) == false)
            {
                return;
            }
            HandleAttack(iTarget, iShotId, iShotType);
        }

        /// <summary>
        /// Static pass-throughs to UnityEngine.Object.Destroy and Instantiate.
        /// </summary>
        protected static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
        {
            return UnityEngine.Object.Instantiate(original);
        }
        /// <summary>
        /// 可配置
        /// </summary>
        /// <param name="iTarget"></param>
        /// <returns></returns>
        public virtual bool AttackTargetCheck(int iTarget)
        {
            BY_GameTableItem bgtitem = GDUtil.tableItem as BY_GameTableItem;
            if (iTarget < 0 || iTarget > 3)
            {
                return false;
            }
            if (bgtitem.m_ArrSPlayers[iTarget] == null)
            {
                return false;
            }
            if ((bgtitem.m_ArrSPlayers[iTarget]as BY_GamePlayerNode).m_iDisplayPos > 3 || (bgtitem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos < 0)  
            {
                return false;
            }

            return true;
        }

        public void Call()
        {
            // CALL is granted only from NORMAL_FISH_STATUS.
            if (ChangeFishStatus(FishStatus.CALL_FISH_STATUS) == false)
            {
                return;
            }
            HandleCall();
        }

        /// <summary>
        /// Ignored while the fish is paused or not in NORMAL_FISH_STATUS. A fish already in HIT
        /// therefore ignores further hits until HitUpdate returns it to NORMAL.
        /// </summary>
        public virtual void Hit()
        {
            Teach_GameFishData fishSpeStatusData;
			fishSpeStatusData=Teach_PlayerNode.m_instance.m_fishSpeStatusData;

			if (fishSpeStatusData.GetPause(m_iMainID, m_iSubID))
			{
				return;
			}
            if (ChangeFishStatus(FishStatus.HIT_FISH_STATUS) == false)
            {
                return;
            }
			HandleHit ();
        }

		/// <summary>
		/// Ignored once the fish is destroyed. Status values without a case are ignored, and the
		/// base electric and defense handlers do nothing.
		/// </summary>
		public virtual void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
		{
			if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS)
			{
				return;
			}
			switch (speStatus)
			{
			case BY_GameGlobalParam.FishSpeStatus.ICE_FISH_STATUS:
				HandleAddIceStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS:
				HandleAddElectricStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS:
				HandleAddDefenseStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS:
				HandleAddFreezeStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS:
				HandleAddShowStatus();
				break;
			}
		}

		/// <summary>
		/// Mirrors AddSpeStatus: same destroyed-fish guard, same cases.
		/// </summary>
		public virtual void RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
		{
			if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS)
			{
				return;
			}
			switch (speStatus)
			{
			case BY_GameGlobalParam.FishSpeStatus.ICE_FISH_STATUS:
				HandleRemoveIceStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS:
				HandleRemoveElectricStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS:
				HandleRemoveDefenseStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS:
				HandleRemoveFreezeStatus();
				break;
			case BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS:
				HandleRemoveShowStatus();
				break;
			}
		}

		/// <summary>
		/// Group sub-fish never speak, and asking for the type already showing does nothing.
		/// Unity's integer Random.Range excludes its upper bound, so the roll is 1 to 99. A roll
		/// that lands in a rate bucket sets the speech type and its duration; otherwise the current
		/// speech is kept.
		/// </summary>
		public virtual void HandleSpeak(FishSpeakType fishSpeakType)
		{
			if (m_bGroupSubFish)
			{
				return;
			}

			if (fishSpeakType == m_curSpeakType)
			{
				return;
			}

			FishAttribute fishAttri = BY_FishProfiles.GetFishAttri(m_iFishType);
			if (fishAttri == null)
			{
				return;
			}

			int iRate = UnityEngine.Random.Range(1, 100);
			int iSpeakIndex = -1;
			Vector3 speakPos = GetSpeakPos();

			switch (fishSpeakType)
			{
			case FishSpeakType.NOT_HIT:
				if (fishAttri.m_NotHitSpeakInfoStrNum.Count <= 0 || fishAttri.m_rateNoHitSpeak.Count <= 0)
				{
					break;
				}

				iSpeakIndex = SearchSpeakIndex(fishAttri.m_rateNoHitSpeak, iRate);
				if (iSpeakIndex >= 0)
				{
					m_curSpeakType = fishSpeakType;
					m_iSpeakFrames = 60;
				}

				break;
			case FishSpeakType.HIT:
				if (fishAttri.m_hitSpeakInfoStrNum.Count <= 0 || fishAttri.m_rateHitSpeak.Count <= 0)
				{
					break;
				}

				iSpeakIndex = SearchSpeakIndex(fishAttri.m_rateHitSpeak, iRate);
				if (iSpeakIndex >= 0)
				{
					m_curSpeakType = fishSpeakType;
					m_iSpeakFrames = 60;
				}
				break;
			case FishSpeakType.DEAD:
				if (fishAttri.m_deadSpeakInfoStrNum.Count <= 0 || fishAttri.m_rateDeadSpeak.Count <= 0)
				{
					break;
				}

				iSpeakIndex = SearchSpeakIndex(fishAttri.m_rateDeadSpeak, iRate);
				if (iSpeakIndex >= 0)
				{
					m_curSpeakType = fishSpeakType;
					m_iSpeakFrames = 60;
				}
				break;
			case FishSpeakType.NORMAL:
				if (fishAttri.m_normalSpeakInfoStrNum.Count <= 0 || fishAttri.m_rateNormalSpeak.Count <= 0)
				{
					break;
				}

				iSpeakIndex = SearchSpeakIndex(fishAttri.m_rateNormalSpeak, iRate);
				if (iSpeakIndex >= 0)
				{
					m_curSpeakType = fishSpeakType;
					m_iSpeakFrames = 160;
				}

				break;
			default:
				break;
			}
		}

		protected virtual Vector3 GetSpeakPos()
		{
			Vector3 pos = Vector3.zero;
			// Projects the body into screen pixels, then maps them onto a 1200×720 layout centered
			// on zero, with y raised by 20. On a 1920×1080 screen, the center (960, 540) maps to
			// (0, 20).
			if (IsFourCameraLook())
			{
				pos = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position + new Vector3(0f, 0f, 0f));
			}
			else
			{
				pos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position + new Vector3(0f, 0f, 0f));
			}
            pos.x = pos.x * 1200 / BY_GlobalData.w_Screen - 600;
            pos.y = pos.y * 720 / BY_GlobalData.h_Screen - 360 + 20;
            pos.z = 0f;

			return pos;
		}

        /// <summary>
        /// Once dead, destroyed or already out of the board, the call is ignored. Otherwise the
        /// next HandleUpdate runs FishOutBoardUpdate, which destroys the fish.
        /// </summary>
        public virtual void HandleOutBoard()
        {
            if (m_fishStatus == FishStatus.DEAD_FISH_STATUS ||
                m_fishStatus == FishStatus.FISH_DESTROY_STATUS ||
                m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
            {
                return;
            }
            m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;

            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
        }

        //hanlde函数的设计，防止写update时，混杂过多不同状态的代码
        public virtual void HandleDead(bool bMan, int iExtraMoney)
        {
            LessenShaderChange();
            HandleSpeak(FishSpeakType.DEAD);
			//立马切换对话类型，不过晚了
			if ((m_curSpeakType != FishSpeakType.DEAD) && (m_curSpeakType != FishSpeakType.NONE))
			{
				m_curSpeakType = FishSpeakType.NONE;
				m_iSpeakFrames = 0;
				Teach_UIMediator.CreateInstance().m_dropPanel.RemoveFishSpeakInfo(m_iMainID, m_iSubID);
			}

			float animTime = Teach_FishContain.m_animManage.GetAnimTime
				(this,Teach_FishAnimManage.actNameArr_FishAniAct[1]) * 2.0f;
			if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                m_iTotalDeadTimes[m_iFishType] = (int)(animTime * 1000 / BY_GameGlobalParam.FRAME_TIME); 
            }
            m_iCurDeadTime = 0;
			Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[1]);
            FishFadeOut fadeOutFunc = m_pFishBodyInfo.AddComponent<FishFadeOut>();
            fadeOutFunc.render = m_fishRender;
            // The fade runs for the doubled clip length, or half of it (the plain clip length) for
            // type 29.
            fadeOutFunc.sharedMat_Init = m_orginMaterial;
            if (m_iFishType == 29)
            {
                fadeOutFunc.period = animTime / 2f;
            }
            else
            {
                fadeOutFunc.period = animTime;
            }
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();

            //机器人和道具控制
            if (!bMan)
            {
                return;
            }
            // HandleDrop reads the body's position before this 0.7 z push, so drops appear where
            // the fish was.
            HandleDrop(iExtraMoney);
            m_pFishBodyInfo.transform.localPosition += new Vector3(0f, 0f, 0.7f);
        }


		//如条件允许做成成员变量--转换后的二维坐标
		public Vector3 GetFish2DPosition()
		{
			Vector3 position = Vector3.zero;
			if(IsFourCameraLook())
			{
				position = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
			}
			else
			{
				position = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
			}
            float tempX = position.x * 1200 / BY_GlobalData.w_Screen - 600;
            float tempY = position.y * 720 / BY_GlobalData.h_Screen - 360;

            return new Vector3(tempX,tempY,0);
		}
		//自动开炮的位置居然是autofire,恶趣味
		public Vector3 GetAutoFirePosition()
		{
			Vector3 autoFirePosition = Vector3.zero;
			if(IsFourCameraLook())
			{
				autoFirePosition = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pRealyAutoFirePos.transform.position);
			}
			else
			{
				autoFirePosition = Camera.main.WorldToScreenPoint(m_pRealyAutoFirePos.transform.position);
			}

            return autoFirePosition;
        }

        //----------------------抽取带道具的，和不带道具的，防止大量代码合理---------------------------
        protected virtual void HandleDrop(int iExtraMoney)
        {
            PropGeneralInfo propGeneralInfo = null;

            Vector3 pos = Vector3.zero;
            if (IsFourCameraLook())
            {
                pos = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position + new Vector3(0f, 0f, 0f));
            }
            else
            {
                pos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position + new Vector3(0f, 0f, 0f));
            }
            pos.x = pos.x * 1200 / BY_GlobalData.w_Screen - 600;
            pos.y = pos.y * 720 / BY_GlobalData.h_Screen - 360;
            pos.z = 0;

            var tablItem = Teach_PlayerNode.m_instance;
            if( m_iGold + iExtraMoney > 0 )
            {
                 propGeneralInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                 propGeneralInfo.iPos = m_iLastPos;

                 propGeneralInfo.position = pos;
                 propGeneralInfo.iPropId = 0;
                 propGeneralInfo.iPropNum = m_iGold + iExtraMoney;//是否加上额外金币
                 propGeneralInfo.iBetValue = m_iLastBetValue;
                 propGeneralInfo.iShotId = m_iShotId;
                 propGeneralInfo.m_bFountain = m_bGoldFountain;
                 propGeneralInfo.m_bDisplayGoldNum = true;
                 propGeneralInfo.m_iExtraData = 0;
                 propGeneralInfo.m_iGlodNumWithoutTax = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType) + iExtraMoney;

                 propGeneralInfo.iFishType = m_iFishType;
                 Teach_GameContain.Instance().AddPropGeneralInfo( propGeneralInfo );
            }

            // 1-2 -------------------------------------------------------------
            if (m_lastDeadInfo.iPropOneId != 0)
            {
                propGeneralInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;

                propGeneralInfo.position = pos;
                propGeneralInfo.iPropId = m_lastDeadInfo.iPropOneId;
                propGeneralInfo.iPropNum = m_lastDeadInfo.iPropOneNum;
                propGeneralInfo.iShotId = m_iShotId;
                propGeneralInfo.iClickId = m_lastDeadInfo.iPropOneClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = 0;

                propGeneralInfo.iFishType = m_lastDeadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo( propGeneralInfo );
            }

            // 2-2 ------------------------------------------------------------
            if (m_lastDeadInfo.iPropTwoId != 0)
            {
                propGeneralInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = pos + new Vector3(100.0f, 0f, 0f);
                propGeneralInfo.iPropId = m_lastDeadInfo.iPropTwoId;
                propGeneralInfo.iPropNum = m_lastDeadInfo.iPropTwoNum;
                propGeneralInfo.iShotId = m_iShotId;
                propGeneralInfo.iClickId = m_lastDeadInfo.iPropTwoClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = m_lastDeadInfo.sPropID2Extra;
                propGeneralInfo.m_bIsDelayShow = false;

                propGeneralInfo.iFishType = m_lastDeadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo( propGeneralInfo );
            }

            // 武器 -----------------------------------------------------------
            if (m_lastDeadInfo.iEquipmentID != 0)
            {
                propGeneralInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = pos + new Vector3(50.0f, 100f, 0f);
                propGeneralInfo.iPropId = m_lastDeadInfo.iEquipmentID;
                propGeneralInfo.iPropNum = 1;
                propGeneralInfo.iShotId = m_iShotId;
                propGeneralInfo.iClickId = m_lastDeadInfo.iEquipClickID;
                propGeneralInfo.m_bDisplayGoldNum = false;

                propGeneralInfo.iFishType = m_lastDeadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo( propGeneralInfo );
            }
        }

		/// <summary>
		/// Tints the material copy red, then decides how long the hit state lasts. If the fish has
		/// hit act 5 and is not already playing it, the default is 5 frames. A roll of 0 to 20 on a
		/// 0 to 99 range (21 of 100 values) instead plays the hit clip and uses its length in
		/// frames. Fish without the act always stay in HIT for 5 frames.
		/// </summary>
		public virtual void HandleHit()
		{
			if (m_iLastHitTime >= m_iHitEffTime)
			{
				m_fishRender.material.SetColor("_OverlayColor", new Color32(255, 0, 0, 200));
				m_iLastHitTime = 0;
			}

			if (Teach_FishContain.m_animManage.IsHaveAnimationAct(this, Teach_FishAnimManage.actNameArr_FishAniAct [5]))
			{
				if (!Teach_FishContain.m_animManage.GetCurAnimName(this).Equals(Teach_FishAnimManage.actNameArr_FishAniAct [5]))
				{
					m_iCurHitTime = 0;

					m_iTotalHitTimes[m_iFishType] = 5;

					int randomHit = UnityEngine.Random.Range(0, 100);
					if (randomHit <= 20)
					{
						m_iTotalHitTimes[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime
							(this,Teach_FishAnimManage.actNameArr_FishAniAct[5])* 1.0f * 1000 / BY_GameGlobalParam.FRAME_TIME);
						m_iCurHitTime = 0;
						Teach_FishContain.m_animManage.Play(this,Teach_FishAnimManage.actNameArr_FishAniAct[5]);
					}
				}
			}
			else
			{
				m_iCurHitTime = 0;
				m_iTotalHitTimes[m_iFishType] = 5;
			}

			HandleSpeak(FishSpeakType.HIT);
		}

		/// <summary>
		/// Dropping the material copy removes the red tint and portal alpha. A fish still in its
		/// hit clip is sent back to act 0, the swim loop that InitAnim starts.
		/// </summary>
		protected virtual void LessenShaderChange(bool isRestoreMat = true)
		{
			if (isRestoreMat)
			{
				m_fishRender.material = m_orginMaterial;
			}
			if (Teach_FishContain.m_animManage.GetCurAnimName(this).Equals (Teach_FishAnimManage.actNameArr_FishAniAct [5]))
			{
				Teach_FishContain.m_animManage.Play(this,Teach_FishAnimManage.actNameArr_FishAniAct[0]);
			}
		}

        //--------------------------
        protected virtual void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            Debug.Log("Teach_FishBase HandleAttack Target:" + iTarget + " ShotID:" + iShotId + " iShotType:" + iShotType);
        }

        protected virtual void HandleCall()
        {

        }

        protected virtual void HandleAddIceStatus()
        {
			if(eff_jiansu!=null)
			{
            	eff_jiansu.SetActive(true);
			}
        }

        protected virtual void HandleAddElectricStatus()
        {
        }

		protected virtual void HandleAddDefenseStatus()
		{
		}

        /// <summary>
        /// Stores the current animation before stopping it, so HandleRemoveFreezeStatus can resume
        /// it.
        /// </summary>
        public virtual void HandleAddFreezeStatus()
        {
			m_freezeBeforeAnimName = Teach_FishContain.m_animManage.GetCurAnimName(this);
			Teach_FishContain.m_animManage.Stop(this,false);
            LessenShaderChange();
        }
        public virtual void HandleAddShowStatus()
        {
            // Only fish that have act 0 can show; they play act 12, and HandleRemoveShowStatus
            // returns them to act 0.
            if (!Teach_FishContain.m_animManage.IsHaveAnimationAct(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]))
            {
                return;
            }

			if(tm_eff_show_1!=null)
			{
				tm_eff_show_1.gameObject.SetActive(true);
			}
			Teach_FishContain.m_animManage.Play(this,Teach_FishAnimManage.actNameArr_FishAniAct[12]);
        }
		//通过回调函数播放音乐-松鼠的，写备用函数
		private void OnTimeOutCallBack(USTimeListener sender)
		{
			if(sender.gameObject == m_pFishBodyInfo && m_iFishType == 55)
			{
				MusicManage.PlayMusicByNum("beijixiong_paizhao",-1);
				go_Invoke_PlayPaiZhaoMusic = new GameObject("Go_Invoke_PlayPaiZhaoMusic");
				USTimeListener.Get(go_Invoke_PlayPaiZhaoMusic,0.5f,true).onTimeOut += OnTimeOutCallBack;

			}
			else if(sender.gameObject == go_Invoke_PlayPaiZhaoMusic)
			{
				MusicManage.PlayMusicByNum("beijixiong_paizhao",-1);
			}

		}

		/// <summary>
		/// During a pause, the collision outline is still refreshed while the show status is
		/// active.
		/// </summary>
		private void ShowUpdate()
		{
			Teach_PlayerNode bp = Teach_PlayerNode.m_instance;
			if (bp.m_fishSpeStatusData.FishIsHaveSpeState(this, BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS))
			{
				//show特效的碰撞体也需要随时更新
				ComputeCollisionPoint();
			}
		}
        /// <summary>
        /// Does nothing without a table item or an active show status. Otherwise it sends a removal
        /// notice for this fish's main and sub IDs to the status data and hides the show effect.
        /// </summary>
        public void Do_ShowActEnd()
        {
			var bp= Teach_PlayerNode.m_instance;
            if (tableItem==null||!bp.m_fishSpeStatusData.FishIsHaveSpeState(this, BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS))
            {
                return;
            }

            var fishDataDef = new FishStatusDisappearNoticeDef();
            fishDataDef.iMainID = (uint)m_iMainID;
            fishDataDef.cSubID = (byte)m_iSubID;
            fishDataDef.cRemoveFishSpeStatus = 6;
            tableItem.m_fishSpeStatusData.RemoveFishSpeStatus(fishDataDef);
			if(tm_eff_show_1!=null)
			{
				tm_eff_show_1.gameObject.SetActive(false);
			}
        }

        protected virtual void HandleRemoveIceStatus()
        {
			if(eff_jiansu!=null)
			{
            	eff_jiansu.SetActive(false);
			}
        }

        protected virtual void HandleRemoveElectricStatus()
        {
        }

        protected virtual void HandleRemoveDefenseStatus()
        {
		}

        public virtual void HandleRemoveFreezeStatus()
        {
			//恢复冰冻之前的动画
			if (Teach_FishContain.m_animManage.GetBStop(this) 
				&& m_freezeBeforeAnimName !=null
			    && m_freezeBeforeAnimName != string.Empty)
            {
				Teach_FishContain.m_animManage.Play(this,m_freezeBeforeAnimName);
            }
        }
        public virtual void HandleRemoveShowStatus()
        {
			if (Teach_FishContain.m_animManage.IsHaveAnimationAct(this, Teach_FishAnimManage.actNameArr_FishAniAct[12]))
            {
				Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]);
            }
        }

        /// <summary>
        /// Transition rules: ATTACK is refused from dead, destroyed, attacking or violent states,
        /// and while paused. CALL and HIT are accepted only from NORMAL. PROTECTION and VIOLENT are
        /// refused from dead, destroyed or out-board. Every other target, including NORMAL, DEAD
        /// and DESTROY, is always accepted. For example, a fish in HIT asked for HIT again gets
        /// false.
        /// </summary>
        public virtual bool ChangeFishStatus(FishStatus changeStatus)
        {
            switch (changeStatus)
            {
                case FishStatus.ATTACK_FISH_STATUS:
                    if (m_fishStatus == FishStatus.DEAD_FISH_STATUS ||
                        m_fishStatus == FishStatus.FISH_DESTROY_STATUS ||
                        m_fishStatus == FishStatus.ATTACK_FISH_STATUS ||
                        m_fishStatus == FishStatus.VIOLENT_FISH_STATUS)
                    {
                        return false;
                    }

                    Teach_GameFishData fishSpeStatusData;
						fishSpeStatusData = Teach_PlayerNode.m_instance.m_fishSpeStatusData;

                    if (fishSpeStatusData.GetPause(m_iMainID, m_iSubID))
                    {
                        return false;
                    }
                    break;
				case FishStatus.CALL_FISH_STATUS:
				case FishStatus.HIT_FISH_STATUS:
                    if (m_fishStatus != FishStatus.NORMAL_FISH_STATUS)
                    {
                        return false;
                    }
                    break;
                case FishStatus.PROTECTION_FISH_STATUS:
                    if (m_fishStatus == FishStatus.DEAD_FISH_STATUS ||
                        m_fishStatus == FishStatus.FISH_DESTROY_STATUS ||
                        m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
                    {
                        return false;
                    }
                    break;
                case FishStatus.VIOLENT_FISH_STATUS:
                    if (m_fishStatus == FishStatus.DEAD_FISH_STATUS ||
                        m_fishStatus == FishStatus.FISH_DESTROY_STATUS ||
                        m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
                    {
                        return false;
                    }
                    break;
            }

            m_fishStatus = changeStatus;
            return true;
        }

        //--------------------------

        //hanlde函数的设计，防止写update时，混杂过多不同状态的代码
        private void HandleUpdate()
        {
            switch (m_fishStatus)
            {
                case FishStatus.NORMAL_FISH_STATUS: NormalUpdate();
                    break;
                case FishStatus.FISH_OUT_BOARD_STATUS: FishOutBoardUpdate();
                    break;
                case FishStatus.DEAD_FISH_STATUS: DeadUpdate();
                    break;
                case FishStatus.ATTACK_FISH_STATUS: AttackUpdate();
                    break;
				case FishStatus.ENTER_SCREEN_STATUS: EnterScreenUpdate();
					break;
				case FishStatus.CALL_FISH_STATUS: CallFishUpdate();
					break;
				case FishStatus.PROTECTION_FISH_STATUS:ProtectedUpdate();
					break;
				case FishStatus.HIT_FISH_STATUS:NormalUpdate();HitUpdate();
					break;
				case FishStatus.VIOLENT_FISH_STATUS: VoilentUpdate();
					break;
				case FishStatus.SPASTICITY_FISH_STATUS:SpasticityUpdate();
					break;
            }

            switch (m_fishStatus)
            {
                case FishStatus.NORMAL_FISH_STATUS:
                case FishStatus.ATTACK_FISH_STATUS:
                    ComputeCollisionPoint();
                    break;
            }

            if (m_fishStatus != FishStatus.FISH_DESTROY_STATUS)
            {
                SpeakUpdate();
            }
        }

        public virtual void SpasticityUpdate()
        {
            // The delay drops by 1 per frame, or by 6 for type 29. A delay of 30 lasts 30 frames
            // normally and 5 frames for type 29.
            --m_iDeadDelay;

			if(m_iFishType == 29)
			{
				m_iDeadDelay = m_iDeadDelay-5;
			}

			if ( m_iDeadDelay <= 0 )
			{
				if ( ChangeFishStatus( FishStatus.DEAD_FISH_STATUS ) == false )
				{
					return;
				}
				m_iDeadDelay = 0;
				HandleDead( m_bMan , m_iExtraMoney );
			}
        }

        protected virtual void NormalUpdate()
        {
            // The per-fish speed from the status data scales the cursor step. For example, 0.5
            // moves half a track point per frame; a speed of 0 holds the fish in place.
            float speed = tableItem.m_fishSpeStatusData.GetSpeed(m_iMainID, m_iSubID);

            m_fNormalUpdateCountNum += 1 * speed;
            if (m_bCycle)
            {
                if (m_fNormalUpdateCountNum >= m_iExistFrames)
                {
                    m_fNormalUpdateCountNum = 0;
                }
            }

            // A cursor below 0 or at or past the end sends the fish out of the board. Cycling fish
            // were already wrapped back to 0 above.
            if ((m_fNormalUpdateCountNum < 0) || m_fNormalUpdateCountNum >= m_iExistFrames)
            {
                HandleOutBoard();
                return;
            }

            float localPosX = 0; float localPosY = 0; float localPosZ = 0;
            float nextLocalPosX = 0; float nextLocalPosY = 0; float nextLocalPosZ = 0;
            int iTest = 0;
            // The second lookup also overwrites the angles, so rotation follows the next track
            // point whenever one exists.
            m_trackFish.GetIndexTrackPoint((int)m_fNormalUpdateCountNum, ref localPosX, ref localPosY, ref localPosZ, ref m_dAngleX, ref m_dAngleY, ref m_dAngleZ, ref iTest);
            if (m_fNormalUpdateCountNum + 1 < m_iExistFrames)
            {
                m_trackFish.GetIndexTrackPoint((int)m_fNormalUpdateCountNum + 1, ref nextLocalPosX, ref nextLocalPosY, ref nextLocalPosZ, ref m_dAngleX, ref m_dAngleY, ref m_dAngleZ, ref iTest);
            }
            else
            {
                nextLocalPosX = localPosX;
                nextLocalPosY = localPosY;
                nextLocalPosZ = localPosZ;
            }

            // Linear blend between neighboring points. With the cursor at 12.25, x 100 at point 12
            // and 140 at point 13, m_iX is 100 + 40 × 0.25 = 110.
            float fGap = m_fNormalUpdateCountNum - (int)m_fNormalUpdateCountNum;
            m_iX = localPosX + (nextLocalPosX - localPosX) * fGap;
            m_iY = localPosY + (nextLocalPosY - localPosY) * fGap;
            m_iZ = localPosZ + (nextLocalPosZ - localPosZ) * fGap;

                if ( m_iSubID > 0 )
                {
                    m_iX += m_iXMov;
                    m_iY += m_iYMov;
                    m_iZ += m_iZMov;
                }
			//自己添加的关于跳舞的松鼠鱼的动画逻辑
			if(m_iFishType == 55)
			{
				//松鼠倾角
				Vector3 squirrelAngle ;
				squirrelAngle.x = tm_FishType_2Lv.localEulerAngles.x;
				squirrelAngle.y = tm_FishType_2Lv.localEulerAngles.y;
				// Compares the new x with the body's previous position before it is overwritten.
				// Moving left tilts the squirrel to z 340, otherwise to z 20.
				if(m_iX<m_pFishBodyInfo.transform.localPosition.x)
				{
					squirrelAngle.z = 340;
					tm_FishType_2Lv.localRotation= Quaternion.Euler(squirrelAngle);
				}
				else
				{
					squirrelAngle.z = 20;
					tm_FishType_2Lv.localRotation = Quaternion.Euler(squirrelAngle);
				}
			}

			Vector3 tempPosition = new Vector3(m_iX, m_iY, m_iZ);
            m_pFishBodyInfo.transform.localPosition = tempPosition;

			if ((attribute == null) || (attribute.rotation == 1))
			{
				Vector3 temp = Vector3.zero;
				temp.x = m_dAngleX;
				temp.y = m_dAngleY;
				temp.z = m_dAngleZ;
				m_pFishBodyInfo.transform.rotation = Quaternion.Euler(temp);
			}

            if ( m_bCycle && (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE))
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                m_lisCollsion3dPoint.Clear();
                m_lisCollisionPoint.Clear();
            }

            if (m_iLastHitTime < m_iHitEffTime)
            {
                m_iLastHitTime++;
            }

// 1.47新需求 针对传送门类型的鱼
			if(m_iTrackID >= 6001 && m_iTrackID <= 6250)
			{
				if(chuanSong_state == 1 || chuanSong_state == 2)
				{
					if(chuansong_alpha <= 0)
					{
						eff_chuansong = Teach_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/eff_chuansong");

						Transform t_fish = m_pFishBodyInfo.transform;
						eff_chuansong.transform.parent = t_fish.parent;
                        Vector3 eff_chuansong_localPosition;
                        eff_chuansong_localPosition.y = t_fish.localPosition.y;
                        eff_chuansong_localPosition.z = t_fish.localPosition.z;
						Vector3 eff_chuansong_Rotation ;
						if(t_fish.localEulerAngles.y >= 190 && t_fish.localEulerAngles.y <=360)
						{
							eff_chuansong_localPosition.x = t_fish.localPosition.x - BY_FishProfiles.GetFishChuansong_OffX(m_iFishType);
							eff_chuansong_Rotation.x = 90;
							eff_chuansong_Rotation.y = 248;
							eff_chuansong_Rotation.z = 0;
						}
						else
						{
							eff_chuansong_localPosition.x = t_fish.localPosition.x + BY_FishProfiles.GetFishChuansong_OffX(m_iFishType);

							eff_chuansong_Rotation.x = 77;
							eff_chuansong_Rotation.y = 115;
							eff_chuansong_Rotation.z = -6;
						}
						if(m_iFishType == 56)
						{
                            eff_chuansong_localPosition.y++;
						}

                        eff_chuansong.transform.localPosition = eff_chuansong_localPosition;
						eff_chuansong.transform.localEulerAngles = Vector3.zero;
						Sdk.Tools.setLayerRecursively(eff_chuansong,m_pFishBodyInfo.layer);
						Transform eff_chuansong_xunwo = eff_chuansong.transform.FindChild("eff_chuansong");
						eff_chuansong_xunwo.localEulerAngles = eff_chuansong_Rotation;
						eff_chuansong.SetActive(true);
						//粒子缩小
						float fish_panel_scale = BY_FishProfiles.GetFishChuansong_Scale(m_iFishType);
						eff_chuansong_xunwo.GetComponent<ParticleScaler>().particleScale = fish_panel_scale;
						eff_chuansong_xunwo.localScale = Vector3.one * fish_panel_scale;
						//设置下动画状态机的参数
						chuansong_animator = eff_chuansong_xunwo.FindChild("eff_xuanwo_chuxian").GetComponent<Animator>();
						chuansong_animator.Play("eff_xuanwo_chuxian",0,0);
						rememberChuansongChuXian_Frame = 0;
					}
                    rememberChuansongChuXian_Frame++;
                    // At chuansong_xiaosi_Frame the effect is destroyed, and the fish becomes
                    // fully opaque and leaves the portal sequence.
                    if(rememberChuansongChuXian_Frame >= chuansong_xiaosi_Frame)
					{
						if(eff_chuansong != null)
						{
							GameObject.Destroy(eff_chuansong);
							eff_chuansong = null;
						}
						chuanSong_state = 0;
						chuansong_alpha = 1;
					}
					else if(rememberChuansongChuXian_Frame >= chuansong_Play_xiaosiAnim_Frame && chuanSong_state == 1)
					{
						eff_chuansong.transform.FindChild("eff_chuansong/eff_xuanwo_chuxian/eff_xuanwo").GetComponent<Animator>().enabled = false;
						chuansong_animator.Play("eff_xuanwo_xiaoshi",0,0);
						Transform eff_chuansong_lizi = eff_chuansong.transform.FindChild("eff_chuansong/eff_xuanwo_lizi");
						if(eff_chuansong_lizi != null)
						{
							for(int i = 0 ; i < eff_chuansong_lizi.childCount ; i++)
							{
								ParticleSystem parS = (eff_chuansong_lizi.GetChild(i)).GetComponent<ParticleSystem>();
								if(parS != null)
								{
									parS.loop = false;
								}
							}
						}

						chuanSong_state = 2;
					}
                    chuansong_alpha = chuansong_alpha + 0.03f;
					if(chuansong_alpha > 1)
					{
						chuansong_alpha = 1;
					}
					m_fishRender.material.SetFloat("_Alpha", chuansong_alpha);
				}
			}
        }

		public virtual void DeadUpdate()
		{
			// Counts frames up to the per-type total cached in HandleDead, then destroys without
			// hiding. Meanwhile the body shrinks by 0.01 per frame until its scale is no longer
			// above 0.5, about 50 frames from scale 1.
			m_iCurDeadTime++;

			if (m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType])
			{
				m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
				Destory(false);
				return;
			}

			if (m_pFishBodyInfo.transform.localScale.x > 0.5f)
			{
				m_pFishBodyInfo.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
			}
		}

		protected virtual void EnterScreenUpdate()
		{
			// Counts frames up to m_iAppearTimes, then switches to NORMAL_FISH_STATUS.
			m_iCurAppearTime++;
			if (m_iCurAppearTime >= m_iAppearTimes)
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			}
		}

        protected virtual void FishOutBoardUpdate()
        {
            // All special statuses are cleared before the body goes back to the pool hidden.
            Teach_PlayerNode.m_instance.m_fishSpeStatusData.RemoveFishAllSpeStatus(m_iMainID, m_iSubID);
            m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
            Destory(true);
        }

		//-----------------受击热区机制----------------------------

		public virtual void HitUpdate()
		{
			// Ends the hit state once the per-type hit frame total is reached. The material is
			// restored at the same moment.
			m_iCurHitTime++;
			if (m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
			{
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				LessenShaderChange(true);
				return;
			}
		}

		public void RestoreFishStatus()
		{
			// Forces a return to normal, and sets the hit counter to its total so the hit timer
			// counts as finished.
			ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
			LessenShaderChange(true);
			m_iCurHitTime = m_iTotalHitTimes[m_iFishType];
		}
		//----------------------------------------------------------------

		//-------------------------暴怒态机制----------------------------
		protected virtual void VoilentUpdate()
		{

		}

        protected virtual void AttackUpdate()
        {
            // Attack lasts a single frame in the base class.
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
        }

		/// <summary>
		/// While paused, only a fish in HIT advances its hit timer, so the hit tint can still wear
		/// off.
		/// </summary>
		public virtual void HandlePauseUpdate()
		{
			switch (m_fishStatus)
			{
				case FishStatus.NORMAL_FISH_STATUS: break;
				case FishStatus.FISH_OUT_BOARD_STATUS: break;
				case FishStatus.DEAD_FISH_STATUS:break;
				case FishStatus.ATTACK_FISH_STATUS: break;
				case FishStatus.ENTER_SCREEN_STATUS: break;
				case FishStatus.CALL_FISH_STATUS: break;
				case FishStatus.PROTECTION_FISH_STATUS: break;
				case FishStatus.HIT_FISH_STATUS: HitUpdate(); break;
				default: break;

			}
		}

		protected virtual void CallFishUpdate()
		{
			// Call lasts a single frame in the base class; protection is kept until something else
			// changes the status.
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
		}
		protected virtual void ProtectedUpdate()
		{
			m_fishStatus = FishStatus.PROTECTION_FISH_STATUS;
		}

        /// <summary>
        /// Counts the bubble down each frame. At zero it removes the bubble from the drop panel;
        /// otherwise it moves the bubble to follow the fish. A normal bubble therefore lasts 160
        /// frames.
        /// </summary>
        protected virtual void SpeakUpdate()
        {
            if (m_curSpeakType == FishSpeakType.NONE)
            {
                return;
            }

            m_iSpeakFrames--;
            if (m_iSpeakFrames <= 0)
            {
                m_curSpeakType = FishSpeakType.NONE;
				Teach_UIMediator.Instance.m_dropPanel.RemoveFishSpeakInfo(m_iMainID, m_iSubID);
                return;
            }

			BY_DropPanel.self.UpdateFishSpeakInfo(m_iMainID, m_iSubID, GetSpeakPos());
        }

        /// <summary>
        /// Projects each collision bone to screen pixels with the camera this fish is drawn by.
        /// BY_TestFish.CalculateOutPoint turns them into the outline, whose coordinates are
        /// truncated to integers.
        /// </summary>
        public virtual void ComputeCollisionPoint()
        {
            m_lisCollisionPoint.Clear();

            List<Vector3> poinList = new List<Vector3>();
            for (int i = 0; i < m_lisCollsion3dPoint.Count; ++i)
            {
				Vector3 tempWorldToScreen = Vector3.zero;

				if (IsFourCameraLook())
				{
					tempWorldToScreen = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
				}
				else
				{
					tempWorldToScreen = Camera.main.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
				}

				poinList.Add(tempWorldToScreen);
            }

            poinList = BY_TestFish.CalculateOutPoint(poinList);
            for (int i = 0; i < poinList.Count; ++i)
            {
                m_lisCollisionPoint.Add(new CollisionPoint((int)poinList[i].x , (int)poinList[i].y));
            }
        }

        public virtual List<CollisionPoint> GetCollision()
        {
            return m_lisCollisionPoint;
        }

		/// <summary>
		/// True only for types 55 and 56, which are drawn by the background's fourCamera instead of
		/// Camera.main.
		/// </summary>
		public bool IsFourCameraLook()
		{
			switch (m_iFishType)
			{
			case 55: return true;
			case 56: return true;
			default: return false;
			}
		}

        /// <summary>
        /// Order matters: the portal effect and speech bubble are cleared while the fish's IDs are
        /// still valid, then the body goes back to the pool under m_key. The material is restored
        /// only when isHide is true. Out-board passes true and the end of death passes false.
        /// Finally the animation registration is dropped.
        /// </summary>
        public virtual void Destory(bool isHide)
        {
			if(eff_chuansong != null)
			{
				GameObject.Destroy(eff_chuansong);
				eff_chuansong = null;
			}
			chuanSong_state = 0;
			chuansong_alpha = 1;

            if (m_curSpeakType != FishSpeakType.NONE)
            {
                m_curSpeakType = FishSpeakType.NONE;
                m_iSpeakFrames = 0;
				Teach_UIMediator.Instance.m_dropPanel.RemoveFishSpeakInfo(m_iMainID, m_iSubID);
            }

			Teach_GameContain.Instance().ReturnGameObject(m_key, m_pFishBodyInfo, isHide);
			m_pFishBodyInfo = null;

			m_pAutoFirePos = null;
			//将泛白系数归0
			LessenShaderChange(isHide);

			Teach_FishContain.m_animManage.Clear(this);
        }

        protected virtual GameObject GetFishBody()
        {
            return Teach_GameContain.Instance().GetGameObject( m_key );
        }

        protected virtual void DisplayAppearEffect()
        {
            
        }

        /// <summary>
        /// Divides the manager's base animation speed by iNum, so 2 plays at half speed. iNum must
        /// be nonzero.
        /// </summary>
        protected void ChangeSpeed(int iNum)
        {
			m_iGlobalUpdateInteral = iNum;

			Teach_FishContain.m_animManage.ChangeSpeed(this,Teach_FishAnimManage.speed_FishAni/iNum);
        }

        /// <summary>
        /// Walks cumulative rates and returns the first bucket whose running sum exceeds the roll.
        /// With rates [30, 20], a roll of 45 gives 1, and a roll of 60 gives -1 (no speech).
        /// </summary>
        private int SearchSpeakIndex(List<int> rate, int randomRate)
        {
            int iSeed = 0;

            for (int i = 0; i < rate.Count; i++)
            {
                iSeed += rate[i];

                if (iSeed > randomRate)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Starts from the untaxed gold value; types 27, 28, 29, 32, 55, 57 and 79 use fixed values
        /// instead. For example, type 27 always returns 150.
        /// </summary>
        public int GetHP()
        {
            int hp = 0;

           hp = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType);
            
            switch ( m_iFishType )
            {
                case 28:
                case 29:
                    hp = 600;
                    break;
                case 27:
                    hp = 150;
                    break;
                case 79:
                    hp = 300;
                    break;
                case 32:
				case 55:
				case 57:
                    hp = 1000;
                    break;
            }

            return hp;
        }
		#region partial code for frame event
		/// <summary>
		/// Callback registered with the animation manager in InitAnim; empty in the base class.
		/// </summary>
		public virtual void OnPlayedCallBackFishAni(string actName)
		{
		}
		#endregion

        public enum FishSpeakType
        {
            NONE = 0,
            NOT_HIT = 1,
            HIT = 2,
            NORMAL = 3,
            DEAD = 4,
        }

        /// <summary>
        /// Values checked by ChangeFishStatus and dispatched by HandleUpdate. FISH_DESTROY_STATUS
        /// is final: status-effect calls and speech updates stop once it is reached.
        /// </summary>
        public enum FishStatus
        {
            NORMAL_FISH_STATUS = 0,
            ATTACK_FISH_STATUS = 1,
            DEAD_FISH_STATUS = 2,
            FISH_OUT_BOARD_STATUS = 3,
            FISH_DESTROY_STATUS = 4,
            ENTER_SCREEN_STATUS = 5,
            CALL_FISH_STATUS = 6,
            PROTECTION_FISH_STATUS = 7,
            HIT_FISH_STATUS = 8,
            VIOLENT_FISH_STATUS = 9,
            SPASTICITY_FISH_STATUS = 10,
        }
    }
}
