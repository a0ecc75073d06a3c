/*
 * Drives the client-side life of one fish, from setup to removal. SetFishInfo resets the object,
 * takes a body model from BY_GameContain's pool, finds its effect, collision and auto-fire bones,
 * and loads its track. Update then runs once per frame and switches on m_fishStatus to move the
 * fish along the track, count down hit, death or delay timers, and refresh its screen-space
 * collision points. Outside events (Dead, Attack, Call, Hit, AddSpeStatus, RemoveSpeStatus) pass
 * through ChangeFishStatus, which refuses changes the current status forbids, and then call
 * virtual Handle* hooks that subclasses can override. Speech bubbles, out-of-board notices and
 * drops leave through InsideMsgUtil messages and BY_GameContain prop records, and Destory hands
 * the body back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYus.Util;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Base class for every fish. Subclasses override the protected virtual hooks, and the shared
    /// state machine stays here.
    /// </summary>
    public class BY_FishBase : BY_IBumped
    {
        private const string TAG = "BY_FishBase ";

        /// <summary>
        /// Message key sent by FishOutBoardUpdate with an Int32[2] of main and sub ID, on the
        /// channel globalParam.m_strFishChildKey.
        /// </summary>
        public const string FISH_OUT_BOARD = "fishOutBoard";
        /// <summary>
        /// Message key sent by HandleSpeak with an object[] of main ID, sub ID, speech text and
        /// speech position from GetSpeakPos.
        /// </summary>
        public const string FISH_SPEAK = "fishSpeak";
        public const string FISH_POSITION_CHANGE = "fishPositionChange";

        /// <summary>
        /// Message key that closes a bubble. SpeakUpdate, HandleDead and Destory send it with an
        /// int[2] of main and sub ID.
        /// </summary>
        public const string FISH_SPEAK_FINALY = "fishSpeakFinal";

        public const string FISH_ATTACK = "FishAttack";
        /// <summary>
        /// Default length, in update frames, of HIT_FISH_STATUS when no hit animation is chosen.
        /// HitUpdate compares m_iCurHitTime against the per-type value written from this.
        /// </summary>
        public const int HIT_TIME = 5;
        /// <summary>
        /// Number of updates EnterScreenUpdate waits before it moves the fish to
        /// NORMAL_FISH_STATUS.
        /// </summary>
        public int m_iAppearTimes;

        private Material mat_Shan;

        /// <summary>
        /// HandleUpdate switches on these values each frame, and ChangeFishStatus decides which
        /// changes between them are allowed.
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

        /// <summary>
        /// NONE means no bubble is open. SpeakUpdate counts down only while the value is something
        /// else.
        /// </summary>
        public enum FishSpeakType
        {
            NONE = 0,
            NOT_HIT = 1,
            HIT = 2,
            NORMAL = 3,
            DEAD = 4
        }

        /// <summary>
        /// Identity and track fields come from FishGeneralInfo in SetFishInfo and keep their old
        /// values when it is passed null.
        /// </summary>
        public int m_iTrackID;
        public int m_iMainID;
        public int m_iSubID;
        /// <summary>
        /// Stays -1 until SetFishInfo runs. Fish type numbers key the profile lookups and the
        /// static per-type caches below.
        /// </summary>
        public int m_iFishType = -1;
        /// <summary>
        /// Extra offset that NormalUpdate adds to the interpolated track point, but only for fish
        /// whose m_iSubID is above 0.
        /// </summary>
        public float m_iXMov;
        public float m_iYMov;
        public float m_iZMov;
        /// <summary>
        /// Interpolated local position written by NormalUpdate. Its X is negated for display seats
        /// 2 and 3.
        /// </summary>
        public float m_iX;
        public float m_iY;
        public float m_iZ;
        public int m_iLastX;
        public int m_iLastY;
        public int m_iLastZ;
        /// <summary>
        /// Reset to -98 by SetFishInfo.
        /// </summary>
        public float m_fFishDepth = -98f;
        public int m_iDeadPos = -1;
        /// <summary>
        /// Number of track points, which is the frame bound for m_fNormalUpdateCountNum. For type
        /// 91 it holds the life time from the table instead.
        /// </summary>
        public int m_iExistFrames;

        /// <summary>
        /// SetFishInfo resets this track by m_iTrackID. NormalUpdate reads point positions, angles
        /// and an action type from it.
        /// </summary>
        public BY_FishTrack m_trackFish = new BY_FishTrack();
        public Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();
        /// <summary>
        /// Fractional track position in frames, advanced by the current speed each normal update.
        /// The fractional part interpolates between two points. For example, 10.25 means 25% of the
        /// way from point 10 to point 11.
        /// </summary>
        public float m_fNormalUpdateCountNum;
        public int m_iLifeGoldValueConf;

        /// <summary>
        /// Cleared by SetFishInfo.
        /// </summary>
        public uint m_iDeadWithProInfo;
        public uint m_iDeadWithProWeapon;
        public double m_dDeadReviseGapX;
        public double m_dDeadReviseGapY;
        public double m_dDeadReviseGapZ;
        /// <summary>
        /// Euler angles from the track. NormalUpdate applies them to the body unless the fish
        /// attribute says it does not rotate.
        /// </summary>
        public float m_dAngleX;
        public float m_dAngleY;
        public float m_dAngleZ;
        /// <summary>
        /// Gold shown on the drop. It starts from the profile value and switches to the tax-free
        /// value when the table marks the last kill as free of tax.
        /// </summary>
        public int m_iGold;
        public bool m_bGoldFountain;
        public int m_lastAnimation = 0;//0表示无动作，1,2表示切换动作，3表示状态保持
        public int m_lastSwimAnim = 0;//最后动画状态，0-正常,1-移动动画,3-持续1234状态
        /// <summary>
        /// True for boss types as judged by BY_GameGlobalParam.IsBossFish.
        /// </summary>
        public bool m_bGaintFish;

        public FishStatus m_fishStatus;

        /// <summary>
        /// Pooled body model. It is set in SetFishInfo and nulled by Destory, so most methods
        /// require SetFishInfo to have succeeded.
        /// </summary>
        public GameObject m_pFishBodyInfo;

        /// <summary>
        /// Aim points on the body. When the prefab has no such bones, SetFishInfo creates empty
        /// GameObjects instead.
        /// </summary>
        public GameObject m_pAutoFirePos;
        public GameObject m_pRealyAutoFirePos;

        public BY_FishAnimInfo m_pAnimationInfo;
        /// <summary>
        /// Legacy Animation on the child named after the fish type. InitAnim finds it when it is
        /// not already set.
        /// </summary>
        public Animation m_pAnimation;

        protected bool m_bGlobalStop;
        /// <summary>
        /// Frame counters. Each is compared with a per-type total held in the static dictionaries
        /// below.
        /// </summary>
        protected int m_iCurDeadTime;
        protected int m_iCurHitTime;
        private int m_iCurAppearTime;
        protected int m_iCurShowTime;
        public bool m_bCycle;
        public MeshFilter m_mesh;
        protected Renderer m_fishRender;
        /// <summary>
        /// Effect objects per special status. Only the freeze effect is stored, and only when
        /// GameSet.isUseBingDongBg is false.
        /// </summary>
        protected Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject> m_dicSpeStatus = new Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject>(); 
        /// <summary>
        /// Original material and shader chosen in InitShader. LessenShaderChange puts this material
        /// back to remove the red hit tint.
        /// </summary>
        protected Material m_orginMaterial;
        protected Shader m_orginShader;
        protected int m_iChangeHitTime;
        /// <summary>
        /// Fish flagged as group sub fish never speak; HandleSpeak returns at once for them.
        /// </summary>
        protected bool m_bGroupSubFish;
        /// <summary>
        /// For type 91, the main ID of the live fish whose position this fish copies in
        /// SetFishInfo.
        /// </summary>
        public int motherMainID;

        /// <summary>
        /// Bubble state. m_iCurSpeakIndex is not read in this class.
        /// </summary>
        protected FishSpeakType m_curSpeakType;
        protected int m_iCurSpeakIndex;

        /// <summary>
        /// Actions of fish with their own moves, as indexes into BY_FishAnimManage.actNameArr_FishAniAct.
        /// </summary>
        public enum FishAniActID
        {
            SPAT = BY_FishAnimManage.FishAniActNameIndex.Index_open0,
            UNCHANGE = BY_FishAnimManage.FishAniActNameIndex.Index_close0,
            ATTACK = BY_FishAnimManage.FishAniActNameIndex.Index_attack0,
            CHANGE = BY_FishAnimManage.FishAniActNameIndex.Index_change0,
        }
        /// <summary>
        /// HandleSpeak sets this to 160 for normal speech and to 60 for hit, not-hit and dead
        /// speech.
        /// </summary>
        protected int fo = 60; //跨越多少帧后说话

        //特殊状态
        protected GameObject eff_jiansu;

        //伤害表现
        public int m_iLastHitTime = 0;//距离上次命中的时间
        /// <summary>
        /// The red hit overlay is applied only once m_iLastHitTime has reached this value.
        /// NormalUpdate increments m_iLastHitTime up to it.
        /// </summary>
        public readonly int m_iHitEffTime;

        /// <summary>
        /// Static caches keyed by fish type, so every fish of a type shares them. Death and show
        /// durations are computed once, by the first fish that needs them. The hit duration is
        /// overwritten on every hit, including by other fish of the same type.
        /// </summary>
        public static Dictionary<int, int> m_iTotalDeadTimes = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iTotalHitTimes = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iTotalShow1Times = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iTotalShow2Times = new Dictionary<int, int>();
        public static Dictionary<int, Material> m_dicColorMaterial = new Dictionary<int, Material>();


        /// <summary>
        /// Resource path from GetKey. The same key fetches the body in GetFishBody and returns it
        /// in Destory, so both must agree.
        /// </summary>
        protected string m_key = string.Empty;
        /// <summary>
        /// Frames left in SPASTICITY_FISH_STATUS before the delayed death runs.
        /// </summary>
        protected int m_iDeadDelay;


        /// <summary>
        /// Divisor for the animation speed, set by ChangeSpeed.
        /// </summary>
        private int m_iGlobalUpdateInteral = 1;
        /// <summary>
        /// Extra gold from the last Dead call. The delayed path in SpasticityUpdate passes it to
        /// HandleDead.
        /// </summary>
        protected int m_iExtraMoney = 0;
        protected bool m_bElectricDead = false;
        /// <summary>
        /// Shot ID copied from the table at death and stamped on every drop record.
        /// </summary>
        protected int fp = 0;
        protected bool m_bLastMatchShot;
        /// <summary>
        /// Screen-pixel collision points rebuilt by ComputeCollisionPoint from the 3D bones in the
        /// next list. Clearing both lists makes the fish unhittable once it dies or leaves.
        /// </summary>
        protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();
        protected List<Transform> m_lisCollsion3dPoint = new List<Transform>();

        /// <summary>
        /// Animation name saved when freezing and replayed when the freeze is removed.
        /// </summary>
        protected string m_freezeBeforeAnimName = string.Empty;
        /// <summary>
        /// Whether the last death came from the local player. Only then does HandleDead drop
        /// rewards and move the body.
        /// </summary>
        protected bool m_bMan = true;

        public static Shader m_hitShader = null;


        //这里的临时变量用于保存之前的记录
        protected int m_iLastPos = -1;
        /// <summary>
        /// Bet value captured in RecordDeadInfo for the coin drop.
        /// </summary>
        protected int m_iLastBetValue = -1;
        /// <summary>
        /// Copy of the server's dead-fish record for this fish, filled in RecordDeadInfo and read
        /// by HandleDrop for prop and equipment drops.
        /// </summary>
        protected LogicFishDeadInfo fq = new LogicFishDeadInfo();

        /// <summary>
        /// First-level child of the body named after the fish type. InitShader looks for the
        /// renderer beneath it.
        /// </summary>
        private Transform tm_FishType_2Lv;
        private Transform tm_eff_show_0;
        private Transform tm_eff_show_1;
        /// <summary>
        /// Effect object for tracks 6001 to 6250, spawned and destroyed by NormalUpdate.
        /// </summary>
        public GameObject eff_chuansong;
        /// <summary>
        /// _Alpha value fed to the fish material. SetFishInfo sets it to 0 and NormalUpdate raises
        /// it to 1.
        /// </summary>
        public float chuansong_alpha;
        public Animator chuansong_animator;
        /// <summary>
        /// Frames since the chuansong effect spawned.
        /// </summary>
        public int rememberChuansongChuXian_Frame;
        /// <summary>
        /// 0 means no chuansong effect, 1 means the appear animation is playing, and 2 means the
        /// xiaoshi animation is playing.
        /// </summary>
        public int chuanSong_state;
        /// <summary>
        /// Fish profile. When it is null or its rotation is 1, the body follows the track angles.
        /// </summary>
        private FishAttribute attribute;
        private BY_GameTableItem tableItem;
        private BY_GameGlobalParam globalParam;
        public Animation eff_special_56_Fish_light;
        private Transform m_pFishBodyInfo_fish_bg;
        /// <summary>
        /// Local player node, fetched lazily in NormalUpdate. Its display seat mirrors the track.
        /// </summary>
        private BY_GamePlayerNode gamePlayerNode;
        private GameObject go_Invoke_PlayPaiZhaoMusic;
        /// <summary>
        /// Chuansong effect switches to the xiaoshi animation at frame 55 and is destroyed at frame
        /// 120.
        /// </summary>
        public int chuansong_Play_xiaosiAnim_Frame = 55;
        public int chuansong_xiaosi_Frame = 120;
        /// <summary>
        /// For type 91, the local position copied from the mother fish. NormalUpdate pins the body
        /// there every frame.
        /// </summary>
        public Vector3 remember_fishBase_Box_vec = Vector3.zero;

        /// <summary>
        /// Returns false when no body can be obtained, or when the global param excludes this type
        /// from animation management. Otherwise it returns true once the fish is ready to be
        /// updated.
        /// </summary>
        public virtual bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {

            this.tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Reset motion, angle and death fields so nothing from an earlier setup of this object
            // carries over.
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
            this.m_lastAnimation = 0;
            this.m_lastSwimAnim = 0;

            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            // With a null info object the IDs, cycle flags and track keep their previous values,
            // and the track is not reset later on.
            if (fishGeneralInfo != null)
            {
                m_iMainID = fishGeneralInfo.iMainID;
                m_iSubID = fishGeneralInfo.iSubID;
                m_iFishType = fishGeneralInfo.iFishType;
                m_iTrackID = fishGeneralInfo.iTrackID;
                m_bCycle = fishGeneralInfo.bCycle;
                m_bGroupSubFish = fishGeneralInfo.bGroupSubFish;
                this.motherMainID = fishGeneralInfo.motherMainID;
            }

            this.globalParam = GDUtil.globalParams as BY_GameGlobalParam;



            // The gold value is taken from the type's profile before any tax-free adjustment at
            // death.
            m_iGold = BY_FishProfiles.GetFishGoldNum(m_iFishType);
            m_iCurDeadTime = 0;
            m_iCurHitTime = 0;
            m_iCurAppearTime = 0;
            m_bGlobalStop = false;
            m_bGoldFountain = false;
            // Starting at the threshold lets the first hit show the red overlay at once.
            m_iLastHitTime = m_iHitEffTime;
            m_curSpeakType = FishSpeakType.NONE;
            fo = 60;

            if (fishGeneralInfo != null)
            {
                m_iXMov = fishGeneralInfo.iXMov;
                m_iYMov = fishGeneralInfo.iYMov;
                m_iZMov = fishGeneralInfo.iZMov;
            }

            attribute = BY_FishProfiles.GetFishAttri(m_iFishType);
            m_key = GetKey();
            // A body already held is reused. Otherwise one is taken from the pool under m_key.
            if (m_pFishBodyInfo == null)
                m_pFishBodyInfo = GetFishBody();

            if (m_pFishBodyInfo == null)
            {
                Debug.LogError("BY_FishBase 获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
                return false;
            }
            // Normalise the pooled body's scale, activity and position. Jelly fish keep their
            // rotation, and all other fish start unrotated.
            m_pFishBodyInfo.transform.localScale = new Vector3(1, 1, 1);
            m_pFishBodyInfo.SetActive(true);
            m_pFishBodyInfo.transform.localPosition = Vector3.zero;
            if(!(this is BY_JellyFish))
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);

            // Types 55 and 56 are drawn by the four camera on layer Fish4. All screen projections
            // in this class use that camera for them.
            if (IsFourCameraLook())
            {
                Happy_BuYus.Util.BY_GameObjectUtil.SetLayer(m_pFishBodyInfo.transform, "Fish4");
            }

            Transform tm = null;
            // The freeze bone is hidden at setup. It is registered for toggling only when
            // GameSet.isUseBingDongBg is false.
            tm = TransforUtil.GetBone("eff_fish_bingdong", m_pFishBodyInfo.transform);
            if (tm != null)
            {
                tm.gameObject.SetActive(false);
                if (!GameSet.isUseBingDongBg)
                {
                    this.m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS] = tm.gameObject;
                }
                
            }
            tm = TransforUtil.GetBone("eff_jiansu", m_pFishBodyInfo.transform);
            if (tm != null)
            {
                eff_jiansu = tm.gameObject;
                eff_jiansu.SetActive(false);
            }

      
            m_bGaintFish = BY_GameGlobalParam.IsBossFish(m_iFishType);


           // Collect bones named Collsion0 to Collsion9 in order and stop at the first gap. If
           // Collsion0 and Collsion1 exist but Collsion2 does not, two points are kept even when
           // Collsion3 exists.
           this.m_lisCollisionPoint.Clear();
           this.m_lisCollsion3dPoint.Clear();
           Transform tempTransform = null;
           for (int i = 0; i < 10; i++)
           {
               tempTransform = TransforUtil.GetBone("Collsion" + i, m_pFishBodyInfo.transform);
               if (tempTransform == null)
               {
                   break;
               }
               this.m_lisCollsion3dPoint.Add(tempTransform);
           }
            // Without an autofire bone, an empty one is made at the local origin of the first
            // collision bone's parent. That needs at least one Collsion bone.
            tm = TransforUtil.GetBone("autofire", m_pFishBodyInfo.transform);
            if (tm == null)
            {
                m_pAutoFirePos = new GameObject("autofire");
                 m_pAutoFirePos.transform.parent = m_lisCollsion3dPoint[0].parent;
                m_pAutoFirePos.transform.localPosition = Vector3.zero;
            }
            else
            {
                m_pAutoFirePos = tm.gameObject;
            }
            // Without a realyAutofire bone, one is made under the same parent, 0.2 along local Z
            // from the autofire point.
            tm = TransforUtil.GetBone("realyAutofire", m_pFishBodyInfo.transform);
            if (tm == null)
            {
                m_pRealyAutoFirePos = new GameObject("realyAutofire");
                m_pRealyAutoFirePos.transform.parent = m_pAutoFirePos.transform.parent;
                m_pRealyAutoFirePos.transform.localPosition = m_pAutoFirePos.transform.localPosition + new Vector3(0,0,0.2f);
            }
            else
            {
                m_pRealyAutoFirePos = tm.gameObject;
            }
            
            // InitShader must run after the body is found, because it reads the renderer under the
            // type-named children.
            DisplayAppearEffect();
            InitShader();
            if (fishGeneralInfo != null)
            {
                // A cyclic fish joining mid-track wraps its start index by the track length. For
                // example, index 950 on a 400-point track becomes 150, and the counter starts
                // there.
                if (m_bCycle && fishGeneralInfo.iNowFrameIndex != 0)
                {
                    m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish);
                    m_iExistFrames = m_trackFish.GetTrackPointSize();
                    fishGeneralInfo.iNowFrameIndex = fishGeneralInfo.iNowFrameIndex % m_iExistFrames;
                }

                m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish);
                m_iExistFrames = m_trackFish.GetTrackPointSize();
                m_fNormalUpdateCountNum = fishGeneralInfo.iNowFrameIndex;
            }
            // Type 91 uses the remaining life from the table, keyed by main ID, as its frame bound
            // in place of the track length.
            if (m_iFishType == 91)
            {
                m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            }
            // Types 58 and 81 keep the Animation under eff_special/56_fx, and they are exempt from
            // hiding eff_special on low quality.
            if (m_iFishType == 58 || m_iFishType == 81)
            {
                Transform tmEffSpecial56Fish = m_pFishBodyInfo.transform.FindChild("eff_special/56_fx");
                if (tmEffSpecial56Fish != null)
                {
                    eff_special_56_Fish_light = tmEffSpecial56Fish.GetComponent<Animation>();
                }
            }
            // Animation registration happens before the per-type components below, which receive
            // this fish in Init.
            InitAnim();
            // Type 29 gets BY_FishJumpAnim and type 27 gets BY_FishDianManHideAnim. Each is added
            // and initialised only if the body does not already carry it.
            if (m_iFishType == 29)
            {
                BY_FishJumpAnim anim = m_pFishBodyInfo.GetComponent<BY_FishJumpAnim>();
                if (anim == null)
                {
                    anim = m_pFishBodyInfo.AddComponent<BY_FishJumpAnim>();
                    anim.Init(this);
                }
            }
            else if (m_iFishType == 27)
            {
                BY_FishDianManHideAnim anim = m_pFishBodyInfo.GetComponent<BY_FishDianManHideAnim>();
                if (anim == null)
                {
                    anim = m_pFishBodyInfo.AddComponent<BY_FishDianManHideAnim>();
                    anim.Init(this);
                }
            }
            // Small-game fish show their fish_hg child. HandleDrop hides it again and uses its
            // position for the game marker.
            if (BY_FishProfiles.CheckIsSmallGameFish(BY_FishProfiles.GetFishUseType(m_iFishType)))
            {
                this.m_pFishBodyInfo_fish_bg = this.m_pFishBodyInfo.transform.FindChild("fish_hg");
                if(this.m_pFishBodyInfo_fish_bg != null)
                {
                    this.m_pFishBodyInfo_fish_bg.gameObject.SetActive(true);
                }
            }
            // On low effect quality, hide eff_special except for types 58 and 81, and hide
            // eff_jiansu.
            if(Happy_BuYu.Util.BY_QualityRegulator.isLowerEffect)
            {
                Transform tmbyEffSpecial = m_pFishBodyInfo.transform.FindChild("eff_special");
                Transform tmEffJianSu = m_pFishBodyInfo.transform.FindChild("eff_jiansu");
                if(tmbyEffSpecial != null && this.m_iFishType != 58 && this.m_iFishType != 81)
                {
                    tmbyEffSpecial.gameObject.SetActive(false);
                }
                if(tmEffJianSu != null)
                {
                    tmEffJianSu.gameObject.SetActive(false);
                }
            }

            // Type 91 takes the local position of the first listed fish whose main ID equals
            // motherMainID. If none matches or the lookup throws, the stored position keeps its
            // earlier value.
            if (m_iFishType == 91)
            {
                try
                {
                    for (int i = 0; i < BY_GameContain.m_instance.m_fishContain.m_lisFishs.Count; i++)
                    {
                        if (BY_GameContain.m_instance.m_fishContain.m_lisFishs[i].m_iMainID == motherMainID)
                        {
                            remember_fishBase_Box_vec = BY_GameContain.m_instance.m_fishContain.m_lisFishs[i].m_pFishBodyInfo.transform.localPosition;
                            break;
                        }
                    }
                }
                catch(Exception e)
                {
                    Debug.LogError("BY_FishBase --SetFishInfo-e=" + e.StackTrace);
                }
             }
            else if (m_iTrackID >= 6001 && m_iTrackID <= 6250)   //全部鱼轨迹直线传送
            {
                chuanSong_state = 1;
                chuansong_alpha = 0;
                m_fishRender.material.SetFloat("_Alpha", chuansong_alpha);
            }

            // Types that need no animation management are unregistered again. The method returns
            // false, so no opening speech is tried.
            if (globalParam != null && globalParam.NoNeedAniManageFish(m_iFishType))
            {
                BY_FishContain.m_animManage.Clear(this);
                return false;
            }

            // An opening normal bubble may appear, depending on the weighted roll in HandleSpeak.
            HandleSpeak(FishSpeakType.NORMAL);

            return true;
        }

        /// <summary>
        /// True only for types 55 and 56. It selects the four camera over Camera.main for
        /// projections and sets the Fish4 layer.
        /// </summary>
        public bool IsFourCameraLook()
        {
            switch (this.m_iFishType)
            {
                case 55:  //titan
                case 56:  //suorage
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prefab path and pool key built from the type number. For example, type 12 gives
        /// Game/fish/prefab/12.
        /// </summary>
        protected virtual string GetKey()
        {
            return "Game/fish/prefab/" + m_iFishType;
        }

        /// <summary>
        /// Expects a child named after the type, holding a grandchild of the same name with the
        /// Renderer, such as 12/12 for type 12. It stops with an exception if the first child is
        /// missing.
        /// </summary>
        protected virtual void InitShader()
        {
            tm_FishType_2Lv = m_pFishBodyInfo.transform.FindChild(m_iFishType + "");
            Transform trans = tm_FishType_2Lv.FindChild(m_iFishType + "");



            m_fishRender = trans.GetComponent<Renderer>();

            if (m_fishRender != null)
            {
                if (m_fishRender.sharedMaterial == null)
                {

                }
                else
                {
                    bool isFind = false;
                    Material[] mats = m_fishRender.sharedMaterials;

                    // With several materials, take the first whose name starts with the type
                    // number but not with type plus underscore. For type 12 with materials 12_fin
                    // and 12, slot 1 is chosen. HandleHit and LessenShaderChange apply the same
                    // rule to find the slot.
                    if (mats != null && mats.Length > 1)
                    {
                        for (int i = 0; i < mats.Length; i++)
                        {
                            if (!mats[i].name.StartsWith(m_iFishType + "_"))
                            {
                                if (mats[i].name.StartsWith(m_iFishType + ""))
                                {
                                    m_orginMaterial = m_fishRender.sharedMaterials[i];
                                    m_orginShader = m_orginMaterial.shader;
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Otherwise fall back to the renderer's first shared material. When
                    // sharedMaterial is null, neither the material nor m_mesh is set.
                    if (!isFind)
                    {
                        m_orginMaterial = m_fishRender.sharedMaterial;
                        m_orginShader = m_fishRender.sharedMaterial.shader;
                    }
                    m_mesh = m_fishRender.GetComponent<MeshFilter>();
                }
            }
            else if (CPrint.isPrint)
            {
                Debug.LogWarning("BY_FishBase 鱼" + m_iFishType + "缺少Renderer组件");
            }
        }

        /// <summary>
        /// Registers OnPlayedCallBackFishAni with the shared animation manager, sets the normal
        /// speed and starts the swim animation.
        /// </summary>
        protected virtual void InitAnim()
        {
            if (m_pAnimation == null)
                m_pAnimation = m_pFishBodyInfo.transform.FindChild(m_iFishType + "").GetComponent<Animation>();

            BY_FishContain.m_animManage.Register(this, OnPlayedCallBackFishAni);
            ChangeSpeed(1);
            showSwimAnimation();
        }
        /// <summary>
        /// Plays act 20, the move animation, while m_lastSwimAnim is 1. Otherwise it plays act 0,
        /// the plain swim.
        /// </summary>
        public void showSwimAnimation()
        {
            if (m_lastSwimAnim == 1)
            {
                BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[20]);
            }
            else
            {
                BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[0]);
            }
        }

        /// <summary>
        /// Reacquires table and global params if they are missing, since every branch below reads
        /// them.
        /// </summary>
        public void Update()
        {
            if (this.tableItem == null) { this.tableItem = GDUtil.tableItem as BY_GameTableItem; }
            if (this.globalParam == null) { this.globalParam = GDUtil.globalParams as BY_GameGlobalParam; }

            // A paused fish only advances its hit timer, and refreshes collision points during
            // show status. It does not move, change status or count down speech.
            if (this.tableItem.m_fishSpeStatusData.GetPause(m_iMainID, m_iSubID))
            {
                HandlePauseUpdate();
                this.ShowUpdate();
                return;
            }
            HandleUpdate();
        }

        /// <summary>
        /// Death info is always recorded first. A positive delay parks the fish in
        /// SPASTICITY_FISH_STATUS, and SpasticityUpdate later calls HandleDead with the stored
        /// values.
        /// </summary>
        public virtual void Dead(bool bMan, int iExtraMoney, int iDeadDelay = 0)
        {

            this.RecordDeadInfo(bMan, iExtraMoney);

            if (iDeadDelay > 0)
            {
                m_fishStatus = FishStatus.SPASTICITY_FISH_STATUS;
                m_iDeadDelay = iDeadDelay;
                return;
            }

            // DEAD_FISH_STATUS is always accepted by ChangeFishStatus.
            if (!ChangeFishStatus(FishStatus.DEAD_FISH_STATUS)) { return; }
            m_iDeadDelay = 0;
            HandleDead(this.m_bMan, m_iExtraMoney);
        }

        /// <summary>
        /// Snapshots the table's last-kill position, bet and shot ID when Dead is called, so a
        /// delayed HandleDrop uses the values of this kill.
        /// </summary>
        private void RecordDeadInfo(bool bMan, int iExtraMoney)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            m_iLastPos = tableItem.m_iLastPos;
            m_iLastBetValue = tableItem.m_iLastBetValue;
            fp = tableItem.m_iLastShotId;
            this.m_bLastMatchShot = tableItem.m_bLastMatchShot;
            List<LogicFishDeadInfo> allDeadFish = tableItem.m_lisLastDeadFishInfo;
            // Copies the matching server record into fq. With duplicates the last match wins, and
            // with no match fq keeps whatever it held before.
            for (int i = 0; i < allDeadFish.Count; i++)
            {
                if (allDeadFish[i].iMainID == m_iMainID && allDeadFish[i].iSubID == m_iSubID)
                {
                    fq.iMainID = allDeadFish[i].iMainID;
                    fq.iSubID = allDeadFish[i].iSubID;
                    fq.iFishType = allDeadFish[i].iFishType;
                    fq.iPropOneId = allDeadFish[i].iPropOneId;
                    fq.iPropOneNum = allDeadFish[i].iPropOneNum;
                    fq.iPropOneClickId = allDeadFish[i].iPropOneClickId;
                    fq.iPropTwoId = allDeadFish[i].iPropTwoId;
                    fq.iPropTwoNum = allDeadFish[i].iPropTwoNum;
                    fq.iPropTwoClickId = allDeadFish[i].iPropTwoClickId;
                    fq.iEquipmentID = allDeadFish[i].iEquipmentID;
                    fq.iEquipClickID = allDeadFish[i].iEquipClickID;
                    fq.iExtraGoldNum = allDeadFish[i].iExtraGoldNum;
                    fq.sPropID1Extra = allDeadFish[i].sPropID1Extra;
                    fq.sPropID2Extra = allDeadFish[i].sPropID2Extra;

                    fq.bDoubleMatchScore = allDeadFish[i].bDoubleMatchScore;
                }
            }
            this.m_bMan = bMan;
            this.m_iExtraMoney = iExtraMoney;
            // Clearing both collision lists stops the dying fish from being hit again.
            this.m_lisCollsion3dPoint.Clear();
            this.m_lisCollisionPoint.Clear();

            // When the last kill was tax-free, the shown gold becomes the tax-free profile value.
            if (tableItem.m_bIsLastFreeTax)
            {
                this.m_iGold = BY_FishProfiles.GetFishGoldNumWithoutTax(this.m_iFishType);
            }
        }

        /// <summary>
        /// The target is checked first, then the status change. HandleAttack runs only if both
        /// pass.
        /// </summary>
        public void Attack(int iTarget, int iShotId, int iShotType)
        {
            if (!AttackTargetCheck(iTarget)) { return; }
            if (!ChangeFishStatus(FishStatus.ATTACK_FISH_STATUS)) { return; }
            HandleAttack(iTarget, iShotId, iShotType);
        }

        /// <summary>
        /// A fish attack notice for this fish (BY_FishContain.FishAttack): the attack on seat iTarget.
        /// </summary>
        public void HandleAttack(int iTarget, int iShotId)
        {
            // Uses shot type 0 and goes through the same target and status checks as Attack.
            Attack(iTarget, iShotId, 0);
        }

        /// <summary>
        /// Asks the table's special-status data whether this fish carries the given status.
        /// </summary>
        public bool CheckSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            return (GDUtil.tableItem as BY_GameTableItem).m_fishSpeStatusData.FishIsHaveSpeState(this, speStatus);
        }

        /// <summary>
        /// Static wrappers so subclasses can call Unity's Object.Destroy and Instantiate
        /// unqualified.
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
        /// Accepts only seats 0 to 3 that hold a player whose display position is also 0 to 3. For
        /// example, iTarget 4 returns false before the array is touched.
        /// </summary>
        public virtual bool AttackTargetCheck(int iTarget)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (iTarget < 0 || iTarget > 3 || tableItem.m_ArrSPlayers[iTarget] == null) { return false; }

            if ((tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos > 3 || (tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// CALL_FISH_STATUS is allowed only from normal status. CallFishUpdate returns the fish to
        /// normal on the next frame.
        /// </summary>
        public void Call()
        {
            if (!ChangeFishStatus(FishStatus.CALL_FISH_STATUS)) { return; }
            HandleCall();
        }

        /**
		 * 对象被击中后执行的方法
		 */
        public virtual void Hit()
        {
            // Paused fish ignore hits. ChangeFishStatus allows a hit only from normal status, so a
            // fish already in hit status does not restart it.
            BY_GameFishData fishSpeStatusData = (GDUtil.tableItem as BY_GameTableItem).m_fishSpeStatusData;
            if (fishSpeStatusData.GetPause(m_iMainID, m_iSubID)) { return; }
            if (!ChangeFishStatus(FishStatus.HIT_FISH_STATUS)) { return; }
            HandleHit();
        }

        /// <summary>
        /// Destroyed fish ignore status changes, and statuses without a case here are ignored too.
        /// </summary>
        public virtual void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS) { return; }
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
        /// Mirrors AddSpeStatus, with the same guard against destroyed fish.
        /// </summary>
        public virtual void RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS) { return; }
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
        /// Rolls 1 to 99, because Random.Range's integer upper bound is exclusive, and picks a line
        /// by cumulative weight. Asking for the type already showing does nothing, so an open
        /// bubble is not restarted.
        /// </summary>
        public virtual void HandleSpeak(FishSpeakType fishSpeakType)
        {
            if (m_bGroupSubFish) { return; }
            if (fishSpeakType == this.m_curSpeakType) { return; }
            FishAttribute attri = BY_FishProfiles.GetFishAttri(m_iFishType);
            if (attri == null) { return; }
            int rate = UnityEngine.Random.Range(1, 100);
            int index = -1;
            Vector3 position = GetSpeakPos();

            switch (fishSpeakType)
            {
                case FishSpeakType.NOT_HIT:
                    if (attri.m_NotHitSpeakInfoStrNum.Count <= 0) { break; }
                    if (attri.m_rateNoHitSpeak.Count <= 0) { break; }
                    index = SearchSpeakIndex(attri.m_rateNoHitSpeak, rate);
                    if (index >= 0)
                    {
                        this.m_curSpeakType = fishSpeakType;
                        this.fo = 60;
                        // Sending the message and arming fo together makes SpeakUpdate track the
                        // bubble and close it after 60 frames.
                        InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[] { m_iMainID, m_iSubID, attri.GetNotHitSpeakInfo(index), position }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    break;
                case FishSpeakType.HIT:
                    if (attri.m_hitSpeakInfoStrNum.Count <= 0) { break; }
                    if (attri.m_rateHitSpeak.Count <= 0) { break; }
                    index = SearchSpeakIndex(attri.m_rateHitSpeak, rate);
                    if (index >= 0)
                    {
                        this.m_curSpeakType = fishSpeakType;
                        this.fo = 60;
                        InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[] { m_iMainID, m_iSubID, attri.GetHitSpeakInfo(index), position }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    break;
                case FishSpeakType.DEAD:
                    if (attri.m_deadSpeakInfoStrNum.Count <= 0) { break; }
                    if (attri.m_rateDeadSpeak.Count <= 0) { break; }
                    index = SearchSpeakIndex(attri.m_rateDeadSpeak, rate);
                    if (index >= 0)
                    {
                        this.m_curSpeakType = fishSpeakType;
                        this.fo = 60;
                        InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[] { m_iMainID, m_iSubID, attri.GetDeadSpeakInfo(index), position }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    break;
                case FishSpeakType.NORMAL:
                    if (attri.m_normalSpeakInfoStrNum.Count <= 0) { break; }
                    if (attri.m_rateNormalSpeak.Count <= 0) { break; }
                    index = SearchSpeakIndex(attri.m_rateNormalSpeak, rate);
                    if (index >= 0)
                    {
                        this.m_curSpeakType = fishSpeakType;
                        // Normal speech stays up longer, 160 frames. It is the only branch that
                        // checks globalParams for null before sending.
                        this.fo = 160;
                        if (GDUtil.globalParams != null)
                        {
                            InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[] { m_iMainID, m_iSubID, attri.GetNormalSpeakInfo(index), position }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        }
                    }
                    break;
            }
        }




        /// <summary>
        /// Converts a screen pixel to a 1200 by 720 space centred on 0, lifted 20 units. At 1920 by
        /// 1080, the screen centre (960, 540) becomes (0, 20). If projection throws, whatever was
        /// computed so far is returned, at first Vector3.zero.
        /// </summary>
        protected virtual Vector3 GetSpeakPos()
        {
            Vector3 position = Vector3.zero;
            try
            {
                if (IsFourCameraLook())
                {
                    position = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
                }
                else
                {
                    position = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
                }
                position.x = position.x * 1200f / BY_GlobalData.w_Screen - 600f;
                position.y = position.y * 720f / BY_GlobalData.h_Screen - 360f + 20;
                position.z = 0;
            }
            catch (Exception)
            {

            }
            return position;
        }

        /// <summary>
        /// Runs at most once per life and never after death or destruction. The out-board message
        /// is sent on the next Update by FishOutBoardUpdate.
        /// </summary>
        public virtual void HandleOutBoard()
        {
            if (m_fishStatus == FishStatus.DEAD_FISH_STATUS) { return; }
            if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS) { return; }
            if (m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS) { return; }

            m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
        }

        /// <summary>
        /// Restores the material, tries a dead speech and plays act 1. Only a kill by the local
        /// player drops rewards and shifts the body.
        /// </summary>
        public virtual void HandleDead(bool bMan, int iExtraMoney)
        {
           
            LessenShaderChange();
            HandleSpeak(FishSpeakType.DEAD);
            // If the dead speech did not open, close whatever bubble is still showing so it does
            // not outlive the fish.
            if (m_curSpeakType != FishSpeakType.DEAD && m_curSpeakType != FishSpeakType.NONE)
            {
                m_curSpeakType = FishSpeakType.NONE;
                fo = 0;
                InsideMsgUtil.SendInsideMsg(BY_FishBase.FISH_SPEAK_FINALY, new int[2] { m_iMainID, m_iSubID }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            // Death lasts twice the length of act 1, converted to frames once per type. For
            // example, a 1.2 s clip with FRAME_TIME 40 gives 2400 / 40 = 60 frames.
            float time = BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[1]) * 2;

            if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                m_iTotalDeadTimes[m_iFishType] = (int)(time * 1000 / BY_GameGlobalParam.FRAME_TIME);
            }

            m_iCurDeadTime = 0;

            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[1]);

            // FishFadeOut fades the renderer over the death time, or over half of it for type 29.
            FishFadeOut spriteFadeOut = m_pFishBodyInfo.AddComponent<FishFadeOut>();
            spriteFadeOut.render = m_fishRender;
            spriteFadeOut.sharedMat_Init = m_orginMaterial;
            spriteFadeOut.m_iFishType = this.m_iFishType;

            if (m_iFishType == 29)
            {
                spriteFadeOut.period = time / 2;
            }
            else
            {
                spriteFadeOut.period = time;
            }
            this.m_lisCollsion3dPoint.Clear();
            this.m_lisCollisionPoint.Clear();
            if (!bMan) { return; }
            this.HandleDrop(iExtraMoney);
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            // Moves the body 0.7 along local Z: forward for display seats 0 and 1, backward for
            // the others.
            if (player.m_iDisplayPos == 0 || player.m_iDisplayPos == 1)
            {
                m_pFishBodyInfo.transform.localPosition = m_pFishBodyInfo.transform.localPosition + new Vector3(0, 0, 0.7f);
            }
            else
            {
                m_pFishBodyInfo.transform.localPosition = m_pFishBodyInfo.transform.localPosition - new Vector3(0, 0, 0.7f);
            }
        }

        /// <summary>
        /// Same mapping as GetSpeakPos but without the 20-unit lift.
        /// </summary>
        public Vector3 GetFish2DPosition()
        {
            Vector3 position = Vector3.zero;
            if (IsFourCameraLook())
            {
                position = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            }
            else
            {
                position = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            }
            return new Vector3(position.x * 1200f / BY_GlobalData.w_Screen - 600f, position.y * 720f / BY_GlobalData.h_Screen - 360f, 0);
        }

        /// <summary>
        /// Queues drop records on BY_GameContain at the fish's position in the 1200 by 720 space:
        /// coins, up to two props and an equipment item.
        /// </summary>
        protected virtual void HandleDrop(int iExtraMoney)
        {
            PropGeneralInfo propGeneralInfo;
            Vector3 position = Vector3.zero;


            if (IsFourCameraLook())
            {
                position = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            }
            else
            {
                position = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            }
            position = new Vector3(position.x * 1200f / BY_GlobalData.w_Screen - 600f, position.y * 720f / BY_GlobalData.h_Screen - 360f, 0);

            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            int useType = BY_FishProfiles.GetFishUseType(m_iFishType);
            // Ordinary fish drop coins only when gold plus extra is positive. The record carries
            // the last seat, bet and shot ID captured at death.
            if (!BY_FishProfiles.CheckIsSmallGameFish(useType))
            {
                if (m_iGold + iExtraMoney > 0)
                {
                    propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                    propGeneralInfo.iPos = m_iLastPos;
                    propGeneralInfo.position = position;
                    propGeneralInfo.iPropId = 0;
                    propGeneralInfo.iPropNum = m_iGold + iExtraMoney;
                    propGeneralInfo.iBetValue = this.m_iLastBetValue;
                    propGeneralInfo.iShotId = fp;
                    propGeneralInfo.m_bFountain = m_bGoldFountain;
                    propGeneralInfo.m_bDisplayGoldNum = true;
                    propGeneralInfo.m_iExtraData = 0;
                    propGeneralInfo.m_iGlodNumWithoutTax = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType) + iExtraMoney;
                    propGeneralInfo.iFishType = this.m_iFishType;
                    BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
                }
            }
            else
            {
                // Small-game fish drop no coins. They hide fish_hg and report its projected
                // position, or world origin if it is missing, to UI_GameTypeChoose. Later props
                // use that position too.
                this.m_pFishBodyInfo_fish_bg = this.m_pFishBodyInfo.transform.FindChild("fish_hg");
                Vector3 vec3 = Vector3.zero;
                if (this.m_pFishBodyInfo_fish_bg != null)
                {
                    this.m_pFishBodyInfo_fish_bg.gameObject.SetActive(false);
                    vec3 = this.m_pFishBodyInfo_fish_bg.position;
                }
                if(IsFourCameraLook())
                {
                    position = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(vec3);
                }
                else
                {
                    position = Camera.main.WorldToScreenPoint(vec3);
                }
                position = new Vector3(position.x * 1200f / BY_GlobalData.w_Screen - 600f, position.y * 720f / BY_GlobalData.h_Screen - 360f, 0);
                UI_GameTypeChoose.SetGameVec(useType, position);
            }


            // Prop and equipment drops come from fq, the server record matched in RecordDeadInfo.
            // An ID of 0 means nothing to drop.
            if (fq.iPropOneId != 0)
            {
                propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = position;
                propGeneralInfo.iPropId = fq.iPropOneId;
                propGeneralInfo.iPropNum = fq.iPropOneNum;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iPropOneClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = fq.sPropID1Extra;
                propGeneralInfo.iFishType = fq.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }

            if (fq.iPropTwoId != 0)
            {
                propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                // Second prop is offset 100 units right so it does not overlap the first.
                propGeneralInfo.position = position + new Vector3(100, 0, 0);
                propGeneralInfo.iPropId = fq.iPropTwoId;
                propGeneralInfo.iPropNum = fq.iPropTwoNum;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iPropTwoClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = fq.sPropID2Extra;
                propGeneralInfo.m_bIsDelayShow = false;
                propGeneralInfo.iFishType = fq.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }

            //奖励装备
            if (fq.iEquipmentID != 0)
            {
                propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                // Equipment is offset (50, 100) and always counts one.
                propGeneralInfo.position = position + new Vector3(50, 100, 0);
                propGeneralInfo.iPropId = fq.iEquipmentID;
                propGeneralInfo.iPropNum = 1;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iEquipClickID;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.iFishType = fq.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }
        }

        /// <summary>
        /// Plays a track action. Index 1 uses act 18, index 2 uses act 19, index 3 uses move act
        /// 20, and any other index uses act 0. It refuses while dead, destroyed, attacking or
        /// violent.
        /// </summary>
        public bool HandleShowAction(int index)
        {
            if (m_fishStatus == FishStatus.DEAD_FISH_STATUS) { return false; }
            if (m_fishStatus == FishStatus.FISH_DESTROY_STATUS) { return false; }
            if (m_fishStatus == FishStatus.ATTACK_FISH_STATUS) { return false; }
            if (m_fishStatus == FishStatus.VIOLENT_FISH_STATUS)
            {
                return false;
            }
            // The move animation has no timed length here, and this branch returns false even
            // though it plays.
            if (index == 3)
            {
                BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[20]);
            }
            else
            {
                int animIndex = 0;
                if (index == 1)
                {
                    animIndex = 18;
                }
                else if (index == 2)
                {
                    animIndex = 19;
                }
                if (BY_FishContain.m_animManage.IsHaveAnimationAct(this, BY_FishAnimManage.actNameArr_FishAniAct[animIndex]))
                {
                    // Show length is twice the clip length in frames, cached per type for indexes
                    // 1 and 2. ShowActAnimUpdate counts m_iCurShowTime against it.
                    float time = BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[animIndex]) * 2;

                    if (index == 1)
                    {
                        if (!m_iTotalShow1Times.ContainsKey(m_iFishType))
                        {
                            m_iTotalShow1Times[m_iFishType] = (int)(time * 1000 / BY_GameGlobalParam.FRAME_TIME);
                        }
                    }
                    else if (index == 2)
                    {
                        if (!m_iTotalShow2Times.ContainsKey(m_iFishType))
                        {
                            m_iTotalShow2Times[m_iFishType] = (int)(time * 1000 / BY_GameGlobalParam.FRAME_TIME);
                        }
                    }

                    m_iCurShowTime = 0;
                    BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[animIndex]);
                    m_iCurHitTime = 0;
                    // Starting a show also resets the hit timer to the default length.
                    m_iTotalHitTimes[m_iFishType] = BY_FishBase.HIT_TIME;
                    return true;
                }
            }

            return false;
        }

        public virtual void HandleHit()
        {
            // The red overlay is applied only after the hit-effect cooldown. It tints an instanced
            // material, since Renderer.materials returns copies, and the cooldown then restarts.
            if (m_iLastHitTime >= m_iHitEffTime)
            {
                bool isFind = false;
                Material[] mats = m_fishRender.materials;
                if (mats != null && mats.Length > 1)
                {
                    for (int i = 0; i < mats.Length; i++)
                    {
                        if (!mats[i].name.StartsWith(m_iFishType + "_"))
                        {
                            if (mats[i].name.StartsWith(m_iFishType + ""))
                            {
                                mats[i].SetColor("_OverlayColor", new Color32(255, 0, 0, 200));
                                isFind = true;
                                break;
                            }
                        }
                    }
                }

                if (!isFind)
                {
                    m_fishRender.material.SetColor("_OverlayColor", new Color32(255, 0, 0, 200));
                }
                this.m_iLastHitTime = 0;
            }
            // With no track action running (0) or only the held move state (3), a fish with act 5
            // that is not already playing it has a 21 in 100 chance (rolls 0 to 20) to play it.
            // Hit status then lasts the clip length instead of HIT_TIME.
            if (m_lastAnimation == 0 || m_lastAnimation == 3)
            {
                if (BY_FishContain.m_animManage.IsHaveAnimationAct(this, BY_FishAnimManage.actNameArr_FishAniAct[5]))
                {
                    if (!BY_FishContain.m_animManage.GetCurAnimName(this).Equals(BY_FishAnimManage.actNameArr_FishAniAct[5]))
                    {
                        m_iCurHitTime = 0;
                        m_iTotalHitTimes[m_iFishType] =BY_FishBase.HIT_TIME;
                        int iRand = UnityEngine.Random.Range(0, 100);
                        if (iRand <= 20)
                        {
                            m_iTotalHitTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[5]) * 1.0f * 1000 / BY_GameGlobalParam.FRAME_TIME);
                            m_iCurHitTime = 0;
                            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[5]);
                        }
                    }
                }
                else
                {
                    m_iCurHitTime = 0;
                    m_iTotalHitTimes[m_iFishType] = BY_FishBase.HIT_TIME;
                }
            }
            else
            {
                m_iCurHitTime = 0;
                m_iTotalHitTimes[m_iFishType] = BY_FishBase.HIT_TIME;
            }

            HandleSpeak(FishSpeakType.HIT);
        }

        /// <summary>
        /// Puts the original shared material back into the slot found by the InitShader name rule,
        /// removing the red tint. Destory skips this when the body is not hidden.
        /// </summary>
        protected virtual void LessenShaderChange(bool isRestoreMat = true)
        {
            if (isRestoreMat)
            {
                bool isFind = false;
                Material[] mats = m_fishRender.materials;
                if (mats != null && mats.Length > 1)
                {
                    for (int i = 0; i < mats.Length; i++)
                    {
                        if (!mats[i].name.StartsWith(m_iFishType + "_"))
                        {
                            if (mats[i].name.StartsWith(m_iFishType + ""))
                            {
                                mats[i] = m_orginMaterial;
                                // The materials array is a copy, so the changed array must be
                                // assigned back for the swap to take effect.
                                m_fishRender.materials = mats;
                                isFind = true;
                                break;
                            }
                        }
                    }
                }

                if (!isFind)
                {
                    m_fishRender.material = m_orginMaterial;
                }



            }
            // If the hit animation is still playing, the fish returns to its swim animation.
            if (BY_FishContain.m_animManage.GetCurAnimName(this).Equals(BY_FishAnimManage.actNameArr_FishAniAct[5]))
            {
                showSwimAnimation();
            }
        }

        /// <summary>
        /// Default hook only logs, and subclasses give attacks their behaviour.
        /// </summary>
        protected virtual void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            Debug.Log("BY_FishBase HandleAttack Target:" + iTarget + " ShotID:" + iShotId + " iShotType:" + iShotType);
        }

        protected virtual void HandleCall()
        {
        }

        protected virtual void HandleAddIceStatus()
        {
            if (eff_jiansu != null)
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
        /// Shows the freeze effect when it is registered, remembers the playing animation, stops
        /// animation and removes any hit tint.
        /// </summary>
        public virtual void HandleAddFreezeStatus()
        {
            if (!GameSet.isUseBingDongBg && this.m_dicSpeStatus.ContainsKey(BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS))
            {
                this.m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS].SetActive(true);
            }
            m_freezeBeforeAnimName = BY_FishContain.m_animManage.GetCurAnimName(this);
            BY_FishContain.m_animManage.Stop(this, false);
            LessenShaderChange();
        }

        /// <summary>
        /// Needs the swim animation to exist. It then plays act 12 and shows the show effect if one
        /// is set.
        /// </summary>
        public virtual void HandleAddShowStatus()
        {
            if (!BY_FishContain.m_animManage.IsHaveAnimationAct(this, BY_FishAnimManage.actNameArr_FishAniAct[0])) { return; }
            if (tm_eff_show_1 != null)
            {
                tm_eff_show_1.gameObject.SetActive(true);
            }
            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[12]);
        }

        /// <summary>
        /// For type 55's body timer, plays the sound and starts a 0.5 s timer on a new object. When
        /// that timer fires, this method runs again and plays the sound a second time.
        /// </summary>
        private void OnTimeOutCallBack(USTimeListener sender)
        {
            if (sender.gameObject == this.m_pFishBodyInfo)
            {
                if (m_iFishType == 55)
                {
                    PokerCommon.Music.MusicManage.PlayMusicByNum("beijixiong_paizhao");

                    go_Invoke_PlayPaiZhaoMusic = new GameObject("Go_Invoke_PlayPaiZhaoMusic");
                    USTimeListener time = USTimeListener.Get(go_Invoke_PlayPaiZhaoMusic, 0.5f, true);
                    time.onTimeOut += new USTimeListener.VoidDelegate(OnTimeOutCallBack);
                }
            }
            else if (sender.gameObject == this.go_Invoke_PlayPaiZhaoMusic)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("beijixiong_paizhao");
            }
        }

        /// <summary>
        /// Runs only while paused, keeping collision points current during show status.
        /// </summary>
        private void ShowUpdate()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (!tableItem.m_fishSpeStatusData.FishIsHaveSpeState(this, BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS)) { return; }
            ComputeCollisionPoint();
        }

        /// <summary>
        /// Ends show status locally by building the removal notice for this fish. The byte cast
        /// keeps only the low 8 bits of the sub ID.
        /// </summary>
        public void Do_ShowActEnd()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem == null) { return; }
            if (!tableItem.m_fishSpeStatusData.FishIsHaveSpeState(this, BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS)) { return; }
            FishStatusDisappearNoticeDef notice = new FishStatusDisappearNoticeDef();
            notice.iMainID = (uint)m_iMainID;
            notice.cSubID = (byte)m_iSubID;
            notice.cRemoveFishSpeStatus = (byte)BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS;
            tableItem.m_fishSpeStatusData.RemoveFishSpeStatus(notice);
            if (tm_eff_show_1 != null)
            {
                tm_eff_show_1.gameObject.SetActive(false);
            }

        }

        protected virtual void HandleRemoveIceStatus()
        {
            if (eff_jiansu != null)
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

        /// <summary>
        /// Resumes the remembered animation only if the manager still reports the fish as stopped
        /// and a name was saved.
        /// </summary>
        public virtual void HandleRemoveFreezeStatus()
        {
            if (!GameSet.isUseBingDongBg && this.m_dicSpeStatus.ContainsKey(BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS))
            {
                this.m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS].SetActive(false);
            }

            if (BY_FishContain.m_animManage.GetBStop(this))
                if (m_freezeBeforeAnimName != null)
                    if (m_freezeBeforeAnimName != string.Empty)
                        BY_FishContain.m_animManage.Play(this, m_freezeBeforeAnimName);
        }

        /// <summary>
        /// Returns to swimming only for fish that have act 12.
        /// </summary>
        public virtual void HandleRemoveShowStatus()
        {
            if (BY_FishContain.m_animManage.IsHaveAnimationAct(this, BY_FishAnimManage.actNameArr_FishAniAct[12]))
            {
                showSwimAnimation();
            }
        }


        //修改鱼的状态的时候处理状态
        public virtual bool ChangeFishStatus(FishStatus changeStatus)
        {
            switch (changeStatus)
            {
                case FishStatus.ATTACK_FISH_STATUS:
                    if (m_fishStatus == FishStatus.DEAD_FISH_STATUS ||
                        m_fishStatus == FishStatus.FISH_DESTROY_STATUS ||
                        m_fishStatus == FishStatus.ATTACK_FISH_STATUS ||
                        m_fishStatus == FishStatus.VIOLENT_FISH_STATUS
                        )
                    {
                        return false;
                    }
                    BY_GameFishData fishSpeStatusData = (GDUtil.tableItem as BY_GameTableItem).m_fishSpeStatusData;
                    if (fishSpeStatusData.GetPause(m_iMainID, m_iSubID)) { return false; }
                    break;
                case FishStatus.CALL_FISH_STATUS:
                    if (m_fishStatus != FishStatus.NORMAL_FISH_STATUS) { return false; }
                    break;
                case FishStatus.HIT_FISH_STATUS:
                    if(m_fishStatus != FishStatus.NORMAL_FISH_STATUS)return false;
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
                case FishStatus.DEAD_FISH_STATUS:
                    break;
                case FishStatus.ENTER_SCREEN_STATUS:
                    break;
                case FishStatus.FISH_DESTROY_STATUS:
                    break;
                case FishStatus.FISH_OUT_BOARD_STATUS:
                    break;
                case FishStatus.NORMAL_FISH_STATUS:
                    break;
                default:
                    break;
            }
            m_fishStatus = changeStatus;
            return true;
        }

        /// <summary>
        /// Hit status also moves along the track. Collision points are rebuilt only in normal and
        /// attack status, so a hit fish keeps its last points until it turns normal.
        /// </summary>
        private void HandleUpdate()
        {
            switch (m_fishStatus)
            {
                case FishStatus.NORMAL_FISH_STATUS:
                    NormalUpdate();
                    break;
                case FishStatus.FISH_OUT_BOARD_STATUS:
                    FishOutBoardUpdate();
                    break;
                case FishStatus.DEAD_FISH_STATUS:
                    DeadUpdate();
                    break;
                case FishStatus.ATTACK_FISH_STATUS:
                    AttackUpdate();
                    break;
                case FishStatus.ENTER_SCREEN_STATUS:
                    EnterScreenUpdate();
                    break;
                case FishStatus.CALL_FISH_STATUS:
                    CallFishUpdate();
                    break;
                case FishStatus.PROTECTION_FISH_STATUS:
                    ProtectedUpdate();
                    break;
                case FishStatus.HIT_FISH_STATUS:
                    NormalUpdate();
                    HitUpdate();
                    break;
                case FishStatus.VIOLENT_FISH_STATUS:
                    VoilentUpdate();
                    break;
                case FishStatus.SPASTICITY_FISH_STATUS:
                    SpasticityUpdate();
                    break;
                default:
                    break;
            }
            switch (m_fishStatus)
            {
                case FishStatus.NORMAL_FISH_STATUS:
                case FishStatus.ATTACK_FISH_STATUS:
                    ComputeCollisionPoint();
                    break;
            }

            // Speech counts down unless this frame's update has destroyed the fish.
            if (m_fishStatus != FishStatus.FISH_DESTROY_STATUS)
            {
                SpeakUpdate();
            }
        }

        /// <summary>
        /// Counts the delay down one per frame, or six per frame for type 29. A delay of 30 ends
        /// after 5 frames for type 29.
        /// </summary>
        public virtual void SpasticityUpdate()
        {
            m_iDeadDelay--;

            if (m_iFishType == 29)
            {
                m_iDeadDelay -= 5;
            }

            if (m_iDeadDelay <= 0)
            {
                if (!this.ChangeFishStatus(FishStatus.DEAD_FISH_STATUS))
                {
                    return;
                }
                m_iDeadDelay = 0;
                HandleDead(this.m_bMan, this.m_iExtraMoney);
            }
        }

        /* 轨迹Update */
        protected virtual void NormalUpdate()
        {
            if (gamePlayerNode == null) { gamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode; }
            float speed = tableItem.m_fishSpeStatusData.GetSpeed(m_iMainID, m_iSubID);
            m_fNormalUpdateCountNum += 1f * speed;
            // A cyclic fish wraps to the start. A fish outside the track range, including below 0
            // from a negative speed, leaves the board instead of moving.
            if (m_bCycle && m_fNormalUpdateCountNum >= m_iExistFrames)
            {
                m_fNormalUpdateCountNum = 0;
            }

            if (m_fNormalUpdateCountNum < 0 || m_fNormalUpdateCountNum >= m_iExistFrames)
            {
                this.HandleOutBoard();
                return;
            }
            if (this.m_pFishBodyInfo_fish_bg != null && !this.m_pFishBodyInfo_fish_bg.gameObject.activeSelf)
            {
                this.m_pFishBodyInfo_fish_bg.gameObject.SetActive(true);
            }

            // Type 91 does not use the track and stays at the mother fish's stored position.
            if (m_iFishType == 91)
            {
                this.m_pFishBodyInfo.transform.localPosition = remember_fishBase_Box_vec;

                if(attribute == null || attribute.rotation == 1)
                {
                    Vector3 rotation = Vector3.zero;
                    rotation.x = (float)m_dAngleX;
                    rotation.y = (float)m_dAngleY;
                    rotation.z = (float)m_dAngleZ;
                    m_pFishBodyInfo.transform.rotation = Quaternion.Euler(rotation);
                }
            }
            else
            {
                float lastx = 0;
                float lasty = 0;
                float lastz = 0;
                float currentx = 0;
                float currenty = 0;
                float currentz = 0;

                int animtype = 0;

                // The second read overwrites the angles and action type, so whenever a next point
                // exists they come from point index+1.
                m_trackFish.GetIndexTrackPoint((int)m_fNormalUpdateCountNum, ref lastx, ref lasty, ref lastz, ref m_dAngleX,ref m_dAngleY, ref m_dAngleZ,ref animtype);
                if (m_fNormalUpdateCountNum + 1 < m_iExistFrames)
                {
                    m_trackFish.GetIndexTrackPoint((int)(m_fNormalUpdateCountNum + 1), ref currentx, ref currenty, ref currentz, ref m_dAngleX, ref m_dAngleY, ref m_dAngleZ, ref animtype);
                }
                else
                {

                    currentx = lastx;
                    currenty = lasty;
                    currentz = lastz;
                }
                //记录此刻的动画类型
                if (m_lastAnimation != animtype)
                {
                    // A new positive action starts HandleShowAction. While the track reports 0 but
                    // an action is still recorded, ShowActAnimUpdate runs each frame to time it
                    // out.
                    if(animtype>0)
                    {
                        this.m_lastAnimation = animtype;
                        if (animtype == 3 && BY_FishContain.m_animManage.HasAnimation(this, BY_FishAnimManage.actNameArr_FishAniAct[20]))  //移动动画
                        {
                            m_lastSwimAnim = 1;
                        }
                        //执行相应的鱼的动画
                        this.HandleShowAction(animtype);
                    }
                    else
                    {
                        this.ShowActAnimUpdate();
                    }
                }

                float percent = m_fNormalUpdateCountNum - (int)m_fNormalUpdateCountNum;
                m_iX = lastx + (currentx - lastx) * percent;
                m_iY = lasty + (currenty - lasty) * percent;
                m_iZ = lastz + (currentz - lastz) * percent;


                // Sub fish are shifted by their own offset from the shared track.
                if (m_iSubID > 0)
                {
                    m_iX += this.m_iXMov;
                    m_iY += this.m_iYMov;
                    m_iZ += this.m_iZMov;
                }

                // Seats 2 and 3 see the board mirrored, so X and the Y angle are negated.
                if (gamePlayerNode.m_iDisplayPos == 2 || gamePlayerNode.m_iDisplayPos == 3)
                {
                    m_iX = -m_iX;
                    m_dAngleY = -m_dAngleY;
                }

                Vector3 vec;
                vec.x = m_iX;
                vec.y = m_iY;
                vec.z = m_iZ;
                m_pFishBodyInfo.transform.localPosition = vec;

                if(attribute == null || attribute.rotation == 1)
                {
                    Vector3 rotation = Vector3.zero;
                    rotation.x = (float)m_dAngleX;
                    rotation.y = (float)m_dAngleY;
                    rotation.z = (float)m_dAngleZ;
                    m_pFishBodyInfo.transform.rotation = Quaternion.Euler(rotation);
                }
            }
           


            // When the table says all fish leave, cyclic fish, which would otherwise never reach
            // the end, go out of board.
            if (m_bCycle && tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                m_lisCollsion3dPoint.Clear();
                m_lisCollisionPoint.Clear();
            }

            //自增命中的时间
            if (m_iLastHitTime < m_iHitEffTime)
            {
                m_iLastHitTime++;
            }


            // Chuansong sequence for tracks 6001 to 6250. Type 91 is skipped.
            if (m_iTrackID >= 6001 && m_iTrackID <= 6250)   //全部鱼轨迹直线传送
            {
                if (chuanSong_state == 1 || chuanSong_state == 2)
                {
                     
                        Vector3 vec;
                                           if (m_iFishType != 91)
                    {
                        // Alpha is 0 only on the first frame, because it rises below. The effect
                        // therefore spawns once, beside the fish on the side chosen by its local Y
                        // angle.
                        if (chuansong_alpha <= 0)  //载入传送特效
                        {
                            eff_chuansong = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/eff_chuansong");


                            Transform tmL = m_pFishBodyInfo.transform;
                            eff_chuansong.transform.parent = tmL.parent;
                            vec.y = tmL.localPosition.y;
                            vec.z = tmL.localPosition.z;

                            Vector3 RotVec;
                             if(tmL.localEulerAngles.y >= 190 && tmL.localEulerAngles.y <= 360)
                             {
                                vec.x = tmL.localPosition.x - BY_FishProfiles.GetFishChuansong_OffX(m_iFishType);

                                RotVec.x = 90f;
                                RotVec.y = 248f;
                                RotVec.z = 0;
                             }
                            else
                             {
                                vec.x = tmL.localPosition.x + BY_FishProfiles.GetFishChuansong_OffX(m_iFishType);
                                RotVec.x = 77f;
                                RotVec.y = 115;
                                RotVec.z = -6;
                            }
                            if (m_iFishType == 56) { vec.y += 1; }
                            eff_chuansong.transform.localPosition = vec;
                            eff_chuansong.transform.localEulerAngles = Vector3.zero;
                                 
                            Sdk.Tools.setLayerRecursively(eff_chuansong, m_pFishBodyInfo.layer);
                            Transform eff_chuansong_transform = eff_chuansong.transform.FindChild("eff_chuansong");
                            eff_chuansong_transform.localEulerAngles = RotVec;
                            eff_chuansong.SetActive(true);

                            float thisScaleValue = BY_FishProfiles.GetFishChuansong_Scale(m_iFishType);
                            eff_chuansong_transform.GetComponent<ParticleScaler>().particleScale = thisScaleValue;
                            eff_chuansong_transform.localScale = new Vector3(thisScaleValue, thisScaleValue, thisScaleValue);

                            chuansong_animator = eff_chuansong_transform.FindChild("eff_xuanwo_chuxian").GetComponent<Animator>();
                            chuansong_animator.Play("eff_xuanwo_chuxian", 0, 0);
                            rememberChuansongChuXian_Frame = 0;

                            // Seats 2 and 3 see the board mirrored, so the effect is flipped too.
                            if (gamePlayerNode.m_iDisplayPos == 2 || gamePlayerNode.m_iDisplayPos == 3)
                            {
                                Vector3 EFFRot;/* 玩家位置：右下 左上*/
                                EFFRot.x = 0;
                                EFFRot.y = 180;
                                EFFRot.z = 180;
                                eff_chuansong.transform.localEulerAngles = EFFRot;
                            }
                        }
                        // At frame 55 the appear animation becomes the xiaoshi animation and
                        // particles stop looping. At frame 120 the effect is destroyed and the
                        // state clears.
                        rememberChuansongChuXian_Frame++;
                        if (rememberChuansongChuXian_Frame >= chuansong_xiaosi_Frame)
                        {
                            if (eff_chuansong != null)
                            {
                                GameObject.Destroy(eff_chuansong);
                                eff_chuansong = null;
                            }
                            this.chuanSong_state = 0;
                            this.chuansong_alpha = 1;
                        }
                        else if (rememberChuansongChuXian_Frame >= chuansong_Play_xiaosiAnim_Frame && chuanSong_state == 1)
                        {
                            eff_chuansong.transform.FindChild("eff_chuansong/eff_xuanwo_chuxian/eff_xuanwo").GetComponent<Animator>().enabled = false;
                            chuansong_animator.Play("eff_xuanwo_xiaoshi", 0, 0);
                            Transform eff_chuansong_transform2 = eff_chuansong.transform.FindChild("eff_chuansong/eff_xuanwo_lizi");

                            if (eff_chuansong_transform2 != null)
                            {
                                for (int i = 0; i < eff_chuansong_transform2.childCount; i++)
                                {
                                    ParticleSystem tParticalSystem = eff_chuansong_transform2.GetChild(i).GetComponent<ParticleSystem>();
                                    if (tParticalSystem != null) { tParticalSystem.loop = false; }
                                }
                            }

                            chuanSong_state = 2;

                        }
                        // Fades in by 0.03 per frame and clamps at 1, so the fish is opaque after
                        // 34 frames.
                        chuansong_alpha = chuansong_alpha + (0.03f);
                        if (chuansong_alpha > 1) { chuansong_alpha = 1; }
                        m_fishRender.material.SetFloat("_Alpha", chuansong_alpha);

                    }
                }

            }
        }

        /// <summary>
        /// Requires the death duration cached by HandleDead. When it runs out the fish becomes
        /// destroyed and the body is returned without restoring its material.
        /// </summary>
        public virtual void DeadUpdate()
        {
            m_iCurDeadTime++;
            if (m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType])
            {
                m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                this.Destory(false);
                return;
            }

            // Shrinks by 0.01 per frame down to a scale of 0.5, which takes about 50 frames from
            // scale 1.
            if (m_pFishBodyInfo.transform.localScale.x > 0.5)
                m_pFishBodyInfo.transform.localScale -= Vector3.one * 0.01f;
        }


        protected virtual void EnterScreenUpdate()
        {
            m_iCurAppearTime++;
            if (m_iCurAppearTime >= m_iAppearTimes)
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            }
        }

        /// <summary>
        /// Runs once, because it sets destroyed status. It announces the exit and returns the body
        /// hidden.
        /// </summary>
        protected virtual void FishOutBoardUpdate()
        {
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            InsideMsgUtil.SendInsideMsg(FISH_OUT_BOARD, new Int32[2] { m_iMainID, m_iSubID }, globalParam.m_strFishChildKey);
            m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
            Destory(true);
        }

        /// <summary>
        /// Also runs while paused. When the per-type hit length is reached, the fish becomes normal
        /// and its material is restored.
        /// </summary>
        public virtual void HitUpdate()
        {
            m_iCurHitTime++;

            if (m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
            {
                ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
                LessenShaderChange();
                return;
            }
        }

        /// <summary>
        /// Index 1 and 2 actions end when m_iCurShowTime reaches the cached length, or at once if
        /// nothing is cached. If the move animation was active, the state moves to 3; otherwise the
        /// action clears. Either way swimming resumes.
        /// </summary>
        public virtual void ShowActAnimUpdate()
        {
            if (m_lastAnimation == 1 || m_lastAnimation == 2)
            {
                this.m_iCurShowTime++;
                float time = 0;
                if (m_lastAnimation == 1 && m_iTotalShow1Times.ContainsKey(m_iFishType))
                {
                    time = m_iTotalShow1Times[m_iFishType];
                }
                else if (m_lastAnimation == 2 && m_iTotalShow2Times.ContainsKey(m_iFishType))
                {
                    time = m_iTotalShow2Times[m_iFishType];
                }
                if (m_iCurShowTime >= time)
                {
                    if (m_lastSwimAnim == 1)
                    {
                        m_lastSwimAnim = 3;
                    }
                    else
                    {
                        m_lastAnimation = 0; //动作播放完毕
                    }
                    //还原为游动的动画状态
                    showSwimAnimation();
                    return;
                }
            }
            else if (m_lastAnimation == 3)
            {
                m_lastSwimAnim = 0;
                showSwimAnimation();
                this.m_lastAnimation = 0;
            }
        }

        protected virtual void VoilentUpdate()
        {
        }

        /// <summary>
        /// Attack lasts one frame here, and subclasses can extend it.
        /// </summary>
        protected virtual void AttackUpdate()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            return;
        }

        public virtual void HandlePauseUpdate()
        {
            switch (m_fishStatus)
            {
                case FishStatus.HIT_FISH_STATUS:
                    {
                        HitUpdate();
                    }
                    break;
                default:
                    break;
            }
        }

        protected virtual void CallFishUpdate()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
        }

        /// <summary>
        /// Protection does not end by itself in this class.
        /// </summary>
        protected virtual void ProtectedUpdate()
        {
            m_fishStatus = FishStatus.PROTECTION_FISH_STATUS;
        }

        /// <summary>
        /// While a bubble is open, counts fo down. At 0 it closes the bubble; otherwise it moves
        /// the bubble to the fish's current speech position.
        /// </summary>
        protected virtual void SpeakUpdate()
        {
            if (m_curSpeakType == FishSpeakType.NONE) { return; }
            fo--;
            if (fo <= 0)
            {
                m_curSpeakType = FishSpeakType.NONE;
                InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[2] { m_iMainID, m_iSubID }, globalParam.m_strFishChildKey);
                return;
            }
            Vector3 position = GetSpeakPos();
            BY_DropPanel.self.UpdateFishSpeakInfo(m_iMainID, m_iSubID, position);
        }

        /// <summary>
        /// Projects each collision bone to screen pixels, not to the 1200 by 720 space. It passes
        /// them through BY_TestFish.CalculateOutPoint and stores the results truncated to integers.
        /// </summary>
        public virtual void ComputeCollisionPoint()
        {
            m_lisCollisionPoint.Clear();
            List<Vector3> lisVector3 = new List<Vector3>();
            for (int i = 0; i < this.m_lisCollsion3dPoint.Count; i++)
            {
                Vector3 v3 = Vector3.zero;
                
                if (IsFourCameraLook())
                {
                    v3 = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(this.m_lisCollsion3dPoint[i].position);
                }
                else
                {
                    v3 = Camera.main.WorldToScreenPoint(this.m_lisCollsion3dPoint[i].position);
                }
                lisVector3.Add(v3);
            }
            if (lisVector3.Count > 0)
            {
                lisVector3 = BY_TestFish.CalculateOutPoint(lisVector3);
                for (int i = 0; i < lisVector3.Count; i++)
                {
                    m_lisCollisionPoint.Add(new CollisionPoint((int)lisVector3[i].x, (int)lisVector3[i].y));
                }
            }
        }

        /// <summary>
        /// Returns the live list, which is rebuilt or cleared in place.
        /// </summary>
        public virtual List<CollisionPoint> GetCollision()
        {
            return this.m_lisCollisionPoint;
        }

        /// <summary>
        /// Clears the chuansong effect and any bubble, then returns the body to the pool under
        /// m_key. It restores the material only when hiding. References are nulled and the fish is
        /// unregistered from animation, so it must be set up again before use.
        /// </summary>
        public virtual void Destory(bool isHide)
        {

            if (eff_chuansong != null)
            {
                GameObject.Destroy(eff_chuansong);
                eff_chuansong = null;
            }
            this.chuanSong_state = 0;
            this.chuansong_alpha = 1;
            if (m_curSpeakType != FishSpeakType.NONE)
            {
                m_curSpeakType = FishSpeakType.NONE;
                fo = 0;
                InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[2] { m_iMainID, m_iSubID }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            LessenShaderChange(isHide);
            BY_GameContain.Instance().ReturnGameObject(m_key, m_pFishBodyInfo, isHide);
            m_pFishBodyInfo = null;
            m_pAutoFirePos = null;

            BY_FishContain.m_animManage.Clear(this);

        }

        protected virtual GameObject GetFishBody()
        {
            return BY_GameContain.Instance().GetGameObject(m_key);
        }


        protected virtual void DisplayAppearEffect()
        {

        }

        /// <summary>
        /// Animation speed is the base speed divided by iNum. For example, 2 gives half speed.
        /// </summary>
        protected void ChangeSpeed(int iNum)
        {
            this.m_iGlobalUpdateInteral = iNum;
            BY_FishContain.m_animManage.ChangeSpeed(this, BY_FishAnimManage.speed_FishAni / (float)iNum);
        }

        /// <summary>
        /// Walks cumulative weights and returns the first index whose running sum exceeds the roll.
        /// With weights [30, 50], a roll of 45 gives 1 and a roll of 85 gives -1.
        /// </summary>
        private int SearchSpeakIndex(List<int> rate, int randomRate)
        {
            int iRate = 0;
            for (int i = 0; i < rate.Count; i++)
            {
                iRate += rate[i];
                if (iRate > randomRate)
                {
                    return i;
                }
            }
            return -1;
        }

        //这里不包含税收
        public int GetHP()
        {
            // Starts from the tax-free gold and replaces it with fixed values for types 28, 29,
            // 27, 79, 32, 55 and 57. For example, type 32 gives 1000.
            int hp = 0;
            hp = BY_FishProfiles.GetFishGoldNumWithoutTax(this.m_iFishType);
            switch (m_iFishType)
            {
                case 28://银鲨
                    hp = 600;
                    break;
                case 29://金鲨
                    hp = 600;
                    break;
                case 27://电蛮
                    hp = 150;
                    break;
                case 79://狼王
                    hp = 300;
                    break;
                case 32://鲨王
                    hp = 1000;
                    break;
                case 55://泰坦
                    hp = 1000;
                    break;
                case 57://皇家盛典
                    hp = 1000;
                    break;
            }
            return hp;
        }

        /* 鱼动画状态回调 */
        public virtual void OnPlayedCallBackFishAni(string actName)
        {

        }
    }
}
