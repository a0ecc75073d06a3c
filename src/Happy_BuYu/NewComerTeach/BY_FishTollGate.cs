/*
 * Drives fish spawning for the newcomer teaching stage. On each tick, Teach_FishTollGate advances
 * a frame counter and fires queued special spawns whose countdown has run out. When the table's
 * screen status is 0, it also asks the lineup and random-sample schedulers what to create. Single
 * fish go straight to Teach_GameContain as FishGeneralInfo entries. Entries of type 100 become
 * Teach_FishGroup objects, which produce fish one script frame per call and queue them for Update
 * to hand over; finished groups are pooled for reuse. FishTollGateUtil keeps a static map of stage
 * definitions loaded once from an asset.
 */
using PokerCommon.Util;
using System;
using System.Collections.Generic;

using Happy_BuYu.Game;
using Happy_BuYu.Login;
using Happy_BuYu.Data;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// Produces the fish of one scripted group, one script frame per Update call. Each produced
    /// fish gets a 1-based sub ID that also indexes m_cSubLiveFlag as sub ID minus 1.
    /// </summary>
    public class Teach_FishGroup
    {
        /// <summary>
        /// Caps the sub IDs a group can hand out and sizes m_cSubLiveFlag; Reset reads bits 0 to 30
        /// of the mask against it.
        /// </summary>
        public const int MAX_SUB_NUM = 31;
        public int m_iGroupMainID;				// 组的ID
        public int m_iFishScriptID;				// 对应的脚本ID
        public int m_iTrackID;					// 对应的轨迹
        private BY_FishScript m_fishScript = new BY_FishScript();	// 鱼的脚本
        public Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();		// 鱼列表，鱼的创建
        /// <summary>
        /// Number of script entries consumed so far. It is incremented before use, so the first sub
        /// ID is 1.
        /// </summary>
        private int m_iNowSubFishID;
        private int m_iFishNumInScript;			// 脚本中的鱼的数量
        private bool m_bAllFishCreate;			// 是否创建完毕
        /// <summary>
        /// A value of 1 means the slot is skipped by Update, either because its fish was already
        /// created or because the mask in Reset excluded it.
        /// </summary>
        public sbyte[] m_cSubLiveFlag = new sbyte[MAX_SUB_NUM];
        public Teach_FishTollGate.generalType m_generalType;

        public Teach_FishGroup()
        {
        }

        /// <summary>
        /// Identity fields and the queue are reset before the script lookup. An unknown script
        /// therefore returns false with those already changed, while the flags and the script are
        /// left as they were.
        /// </summary>
        public bool Reset(int iGroupMainID, int iScriptID, int iTarckID, int iMultiFishFlag, Teach_FishTollGate.generalType generalType)
        {
            this.m_iGroupMainID = iGroupMainID;
            this.m_iFishScriptID = iScriptID;
            this.m_iTrackID = iTarckID;
            this.m_iNowSubFishID = 0;
            this.m_bAllFishCreate = false;
            this.m_generalType = generalType;
            this.m_queFishGenerals.Clear();
            List<ScriptFrameDef> scriptInfoByID = FishScriptUtil.GetScriptInfoByID(this.m_iFishScriptID);
            if (scriptInfoByID == null)
            {
                UnityEngine.Debug.Log(string.Format("FishGroup set not have this scriptID[{0}]", this.m_iFishScriptID));
                return false;
            } 
            // The number of script entries is taken as the group's fish count, which Update uses
            // to detect the last one.
            this.m_iFishNumInScript = scriptInfoByID.Count;
            this.m_fishScript.Reset(iScriptID, 0);
            for (int i = 0; i < this.m_cSubLiveFlag.Length; i++)
            {
                this.m_cSubLiveFlag[i] = 0;
            }
            // A set bit j keeps sub ID j+1 and a clear bit blocks it. For example, a mask of 5
            // (binary 101) creates sub IDs 1 and 3 and blocks 2 and 4 through 31. A mask of 0 or
            // below blocks nothing.
            if (iMultiFishFlag > 0)
            {
                for (int j = 0; j < this.m_cSubLiveFlag.Length; j++)
                {
                    if (((sbyte)(iMultiFishFlag >> j & 1)) == 0)
                    {
                        this.m_cSubLiveFlag[j] = 1;
                    }
                        
                }
            }
            return true;
        }

        /// <summary>
        /// iFrameVal is the catch-up target frame. When it is positive, each fish starts at
        /// iFrameVal minus its script activation frame, so 50 and 20 give a start index of 30. A
        /// value of 0 starts every fish at the beginning of its track.
        /// </summary>
        public void Update(int iFrameVal)
        {
            if (this.m_bAllFishCreate)
            {
                return;
            }
            // The list is filled by GetNextFrame; nothing is created when the script has no
            // entries for this step.
            List<ScriptFrameDef> scriptFrameDef = new List<ScriptFrameDef>();
            bool next = this.m_fishScript.GetNextFrame(scriptFrameDef);
            if (!next || scriptFrameDef.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < scriptFrameDef.Count; i++)
            {
                this.m_iNowSubFishID++;
                // A non-zero group track replaces every fish's scripted track, and 0 keeps the
                // per-fish track from the script.
                int trackID = this.m_iTrackID;
                if (trackID == 0)
                {
                    trackID = scriptFrameDef[i].iTrackID;
                }
                int iNowFrameIndex = 0;
                if (iFrameVal > 0)
                {
                    iNowFrameIndex = iFrameVal - scriptFrameDef[i].iActFrameIndex;
                }
                // The sub ID advances even for skipped slots, so IDs stay tied to script order
                // when a mask hides some fish.
                if (m_cSubLiveFlag[m_iNowSubFishID - 1] != 1)
                {
                    FishGeneralInfo fishGeneralInfo = Teach_GameContain.Instance().GetIdleFishGeneral();
                    fishGeneralInfo.iFishType = scriptFrameDef[i].iFishType;
                    // A positive forced display value replaces the scripted fish type for every
                    // fish spawned here; the same rule is repeated wherever a fish is built.
                    if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
                    {
                        fishGeneralInfo.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
                    }
                    fishGeneralInfo.bBigFish = scriptFrameDef[i].bBigFish;
                    fishGeneralInfo.iMainID = this.m_iGroupMainID;
                    fishGeneralInfo.iSubID = this.m_iNowSubFishID;
                    fishGeneralInfo.iTrackID = trackID;
                    fishGeneralInfo.iXMov = scriptFrameDef[i].iX;
                    fishGeneralInfo.iYMov = scriptFrameDef[i].iY;
                    fishGeneralInfo.iZMov = scriptFrameDef[i].iZ;
                    fishGeneralInfo.iNowFrameIndex = iNowFrameIndex;
                    fishGeneralInfo.bCycle = false;
                    this.m_queFishGenerals.Enqueue(fishGeneralInfo);
                    m_cSubLiveFlag[m_iNowSubFishID - 1] = 1;
                }


                // For scripts of 31 entries or fewer, the group finishes at its last entry. Longer
                // scripts stop at sub ID 31, so a 40-entry script drops entries 32 to 40. The
                // break also skips any remaining entries of this frame.
                if (((this.m_iFishNumInScript <= Teach_FishGroup.MAX_SUB_NUM && this.m_iNowSubFishID == this.m_iFishNumInScript) || this.m_iNowSubFishID >= Teach_FishGroup.MAX_SUB_NUM))
                {
                    this.m_bAllFishCreate = true;
                    break;
                }
            }
        }

        public bool IsAllFishCreate()
        {
            return this.m_bAllFishCreate;
        }

        /// <summary>
        /// Reports the script's own position, which is separate from the stage frame counter.
        /// </summary>
        public int GetNowFrameIndex()
        {
            return this.m_fishScript.GetNowFrameIndex();
        }
    }

    public class SGroupAction
    {
        public int iAttackPos = -1;					// 攻击座位界
        public bool bAllReadyAttack = false;		// 是否都准备攻击
        public bool bSendAttckMsg = false;			// 是否发送了攻击消息
    }
    /// <summary>
    /// Spawns fish for the teaching stage and keeps the stage clock. Active groups are kept in
    /// m_vcFishGroup, and finished ones are pooled in m_vcFreeFishGroup.
    /// </summary>
    public class Teach_FishTollGate
    {
        /// <summary>
        /// Tags each spawned fish with the path that created it; the tag is passed on to
        /// AddFishGeneral.
        /// </summary>
        public enum generalType
		{
			LINEUP      = 0,
			RANDSWITCH  = 1,
			SPECIAL     = 2
		}

        public const string IN_MSG_STOP_TOLLGATEGLOBAL_STATUS = "IN_MSG_STOP_TOLLGATEGLOBAL_STATUS";

		private const string TAG = "Teach_FishTollGate ";
		/// <summary>
		/// In SetNowTollGateInfo, only main IDs below this value are looked up in the random
		/// sample; larger IDs are passed over there.
		/// </summary>
		public const int g_iMaxSwatchFishID = 100000;
        public const int g_iVardFishGroupID = 300050; 
        public static Teach_FishTollGate m_instance = null;


        protected int m_iNowTollGateID;
		/// <summary>
		/// Advanced once per Update, even while spawning is paused by screen status. It is the
		/// basis of the time getters and of catch-up offsets.
		/// </summary>
		protected int m_iNowTollGateFrameIndex;				// 当前关了跑了多少帧
		protected int m_iNowTollGateMaxFrame;
		protected int m_iNowFishRandSwatchID;					// 当前普通鱼ID
		protected int m_iNowFishFixedLineupID;					// 当前特殊鱼阵型ID

		protected BY_FishRandSwatch m_fishRandSwatch = new BY_FishRandSwatch();	// 普通鱼
		protected BY_FishLineup     m_fishLineUp     = new BY_FishLineup();		// 阵型鱼
		/// <summary>
		/// Groups still producing fish; Update drains their queues every tick.
		/// </summary>
		public List<Teach_FishGroup>  m_vcFishGroup     = new List<Teach_FishGroup>();// 动态生成的组
		/// <summary>
		/// Finished groups that CreatFishGroup takes from the front for reuse before allocating new
		/// ones.
		/// </summary>
		public List<Teach_FishGroup>  m_vcFreeFishGroup = new List<Teach_FishGroup>();// 已渲染的组


        public List<Teach_FishGroup>  m_vcSpeFishGroup = new List<Teach_FishGroup>();



        /// <summary>
        /// Scratch lists reused by Update and cleared before each scheduler call.
        /// </summary>
        private List<FishInLineupDef>  m_vcCreateLineupFish = new List<FishInLineupDef>();

		private List<FishInSwatchDef>  m_vcTempCrateFishInfo = new List<FishInSwatchDef>();

		protected List<RestorionFishFrameInfoDef> m_vcRestorionFishFrame = new List<RestorionFishFrameInfoDef>();

		/// <summary>
		/// Pending special spawns, each with a countdown in ticks.
		/// </summary>
		private List<SpeCreateInfo>  m_vcSpeCreateInfo = new List<SpeCreateInfo>();    


		public Teach_FishTollGate ()
		{

		}

		/// <summary>
		/// Reset leaves active groups, the free pool and pending special spawns untouched;
		/// ClearGroup is the call that drops groups and pending spawns.
		/// </summary>
		public virtual void Reset ()
		{
			this.m_iNowTollGateID = 0;
			this.m_iNowTollGateFrameIndex = 0;
			this.m_iNowTollGateMaxFrame = 0;
			this.m_iNowFishRandSwatchID = 0;
			this.m_iNowFishFixedLineupID = 0;
			this.m_fishRandSwatch.Reset (0, 0);
			this.m_fishLineUp.Reset (0, 0);
			m_vcRestorionFishFrame.Clear();

		}

		public virtual void Update ()
		{
			this.m_iNowTollGateFrameIndex = this.m_iNowTollGateFrameIndex + 1;

			// Special spawns are handled before the screen-status check, so they still fire while
			// scheduled spawning is paused. Entries added with a delay of 0 reach -1 here and are
			// created on the first tick. Calling RemoveAt and then i-- keeps the loop on the entry
			// that shifted into place.
			for (int i = 0; i < m_vcSpeCreateInfo.Count; i++)
			{
				SpeCreateInfo cpSpeCreateInfo = this.m_vcSpeCreateInfo [i];
				cpSpeCreateInfo.iCurDelayTime = cpSpeCreateInfo.iCurDelayTime - 1;
				if (cpSpeCreateInfo.iCurDelayTime <= 0)
				{
					this.CreateSpeFish (cpSpeCreateInfo.iFishType, cpSpeCreateInfo.iMainID, cpSpeCreateInfo.iCreateFrame, cpSpeCreateInfo.iTrackOrScript, cpSpeCreateInfo.iMultiFlag, cpSpeCreateInfo.bCycle, cpSpeCreateInfo.motherMainID);
					this.m_vcSpeCreateInfo.RemoveAt (i);
					i--;
				}
			}

			// A non-zero screen status skips lineup and sample spawning and also group updates for
			// this tick.
			if ((int)((PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_screenStatus) != 0)
			{
				return;
			}

			bool bInLineupFrame = false;
			m_vcCreateLineupFish.Clear ();
			// While a lineup frame is active, the random-sample scheduler is called with
			// bNeedCreate false.
			this.JudgeIfNeedCreateLineupFish (ref bInLineupFrame, m_vcCreateLineupFish);
			if (m_vcCreateLineupFish.Count > 0)
			{
				for (int i = 0; i < m_vcCreateLineupFish.Count; ++i)
				{
					FishInLineupDef fishInLineupDef = m_vcCreateLineupFish [i];
					// Lineup groups use the script's own tracks (override 0), start at offset 0
					// and have no mask.
					CreatFishGroup (fishInLineupDef.iScriptID, 0, fishInLineupDef.iMainID, 0, 0, Teach_FishTollGate.generalType.LINEUP);
				}
			}

			m_vcTempCrateFishInfo.Clear ();
			this.JudgeIfNeedCreatSwatchFish (!bInLineupFrame, m_vcTempCrateFishInfo);
			
			if (m_vcTempCrateFishInfo.Count > 0)
			{
				for (int i = 0; i < m_vcTempCrateFishInfo.Count; ++i)
				{
					FishInSwatchDef fishInSwatchDef = m_vcTempCrateFishInfo [i];
					// Type 100 means a group: iTrackOrScriptID is the script and
					// iExistFramesOrTrack becomes the group's track override. Other types are
					// single fish on track iTrackOrScriptID.
					if (fishInSwatchDef.iFishType == 100)
					{
						this.CreatFishGroup (fishInSwatchDef.iTrackOrScriptID, fishInSwatchDef.iExistFramesOrTrack, fishInSwatchDef.iMainID, 0, 0, Teach_FishTollGate.generalType.RANDSWITCH);
					}
					else
					{
                        Happy_BuYu.Game.FishGeneralInfo fishGeneralInfo = Teach_GameContain.Instance().GetIdleFishGeneral();
						fishGeneralInfo.iFishType = fishInSwatchDef.iFishType;
						if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
						{
							fishGeneralInfo.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
						}
						fishGeneralInfo.bBigFish = true;
						fishGeneralInfo.iMainID = fishInSwatchDef.iMainID;
						fishGeneralInfo.iSubID = 0;
						fishGeneralInfo.iTrackID = fishInSwatchDef.iTrackOrScriptID;
						fishGeneralInfo.iXMov = 0;
						fishGeneralInfo.iYMov = 0;
						fishGeneralInfo.iZMov = 0;
						fishGeneralInfo.iNowFrameIndex = 0;
						fishGeneralInfo.bCycle = false;
						Teach_GameContain.Instance().AddFishGeneral (fishGeneralInfo, Teach_FishTollGate.generalType.RANDSWITCH);
					}
				}
			}
			// Each active group advances one script frame, and its queued fish are handed to the
			// container with the group's tag. Completed groups move to the free pool, and i--
			// compensates for the removal.
			for (int i = 0; i < m_vcFishGroup.Count; ++i)
			{
				m_vcFishGroup [i].Update (0);
				while (m_vcFishGroup [i].m_queFishGenerals.Count > 0)
				{
					Teach_GameContain.Instance().AddFishGeneral (m_vcFishGroup [i].m_queFishGenerals.Dequeue (), m_vcFishGroup [i].m_generalType);
				}
				if (m_vcFishGroup [i].IsAllFishCreate ())
				{
					this.m_vcFreeFishGroup.Add (this.m_vcFishGroup [i]);
					this.m_vcFishGroup.RemoveAt (i);
					i--;
				}
			}
		}
		/*
		声   名 :设置当前渔场信息
		函数参数:
		int iNowTollGateID			[in]  : 当前渔场
		int iNowRandSwatchID	[in]  : 当前普通鱼样本
		int iNowFishLineupID	[in]  : 当前阵型
		int iNowFrameIndex		[in]	: 当前渔场已经运行到多少帧了
		int[] vcMainID			[in]  : 上次进入时的鱼的ID
		int[] vcMultiFishFlag	[in]  : 上次进入时的鱼群信息
		*/
		public void SetNowTollGateInfo (int iNowTollGateID, int iNowRandSwatchID, int iNowFishLineupID, int iNowFrameIndex, List<int> vcMainID, List<int> vcMultiFishFlag)
		{
			// Rebuilds the stage at a given frame. Both schedulers restart from that frame, active
			// groups and pending spawns are dropped, and the maximum frame is derived from the
			// stage duration. Listed fish that should already be swimming are then recreated at
			// their offsets. vcMultiFishFlag is read at the same index as vcMainID for group
			// entries.
			CPrint.printWarning ("Teach_FishTollGate 当前关卡ID=" + iNowTollGateID + ",关卡随机样本ID=" + iNowRandSwatchID + ",关卡固定阵型ID=" + iNowFishLineupID + ",当前关卡运行到多少帧=" + iNowFrameIndex);
			this.m_iNowTollGateID = iNowTollGateID;
			this.m_iNowFishRandSwatchID = iNowRandSwatchID;
			this.m_iNowFishFixedLineupID = iNowFishLineupID;
			this.SetNowTollGateFrameIndex (iNowFrameIndex);

			this.m_fishRandSwatch.Reset (this.m_iNowFishRandSwatchID, iNowFrameIndex);
			this.m_fishLineUp.Reset (this.m_iNowFishFixedLineupID, iNowFrameIndex);

			this.ClearGroup ();

			TollGateInfoDef tollGateInfoDef = FishTollGateUtil.GetTollGate (this.m_iNowTollGateID);
			CPrint.printWarning ("Teach_FishTollGate pTollGateInfo=" + tollGateInfoDef);

			if (tollGateInfoDef != null)
			{
				// Converts the stage duration in seconds to frames. For example, 600 seconds with
				// a FRAME_TIME of 50 gives 600 * 1000 / 50 = 12000. An unknown stage ID leaves the
				// previous maximum in place.
				this.m_iNowTollGateMaxFrame = tollGateInfoDef.iTollGateConTime * 1000 / BY_GameGlobalParam.FRAME_TIME;
			}

			CPrint.printWarning ("Teach_FishTollGate vcMainID.Count=" + vcMainID.Count);

			for (int i = 0; i < vcMainID.Count; i++)
			{
				if (vcMainID [i] < g_iMaxSwatchFishID)
				{
					FishInSwatchDef fishInSwatchDef = FishRandSwatchUtil.JudgeIfHaveFish (this.m_iNowFishRandSwatchID, vcMainID [i]);

					if (fishInSwatchDef == null)
					{
						UnityEngine.Debug.Log ("ERROR:" + string.Format ("SetTGInfoForEnterInGame no find this RandSwatchID:swatchid[{0}],mainid[{1}]", this.m_iNowFishRandSwatchID, vcMainID [i]));
					}
                    else
					{
						// The offset is how many frames the fish has existed. A negative value
						// means its activation is still ahead, so it is logged and skipped.
						int iNowOneFrameIndex = this.m_iNowTollGateFrameIndex - fishInSwatchDef.iActFrame;
						if (iNowOneFrameIndex < 0)
						{
							UnityEngine.Debug.Log ("ERROR:" + iNowOneFrameIndex + " < 0");
						}
						else
						{
                            if (fishInSwatchDef.iFishType != 100)
							{
								FishGeneralInfo fishGeneralInfo = Teach_GameContain.Instance().GetIdleFishGeneral();
								fishGeneralInfo.iFishType = fishInSwatchDef.iFishType;
								if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
								{
									fishGeneralInfo.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
								}
								fishGeneralInfo.bBigFish = true;
								fishGeneralInfo.iMainID = vcMainID [i];
								fishGeneralInfo.iSubID = 0;
								fishGeneralInfo.iTrackID = fishInSwatchDef.iTrackOrScriptID;
								fishGeneralInfo.iXMov = 0;
								fishGeneralInfo.iYMov = 0;
								fishGeneralInfo.iZMov = 0;
								fishGeneralInfo.iNowFrameIndex = iNowOneFrameIndex;
								fishGeneralInfo.bCycle = false;
								Teach_GameContain.Instance().AddFishGeneral (fishGeneralInfo, Teach_FishTollGate.generalType.SPECIAL);
							}
							else
							{
                                // The group is replayed up to the offset with the saved mask, so
                                // only sub-fish whose bits are set are created.
                                CreatFishGroup(fishInSwatchDef.iTrackOrScriptID, fishInSwatchDef.iExistFramesOrTrack, vcMainID[i], iNowOneFrameIndex, vcMultiFishFlag[i], Teach_FishTollGate.generalType.SPECIAL);
							}
						}
					}
				}
			}
		}
		/*
		声   名 :添加一条特殊鱼的创建信息
		函数参数:
		LogicSpeFishCreateInfo lgs	[in]  :特殊鱼的创建信息
		*/
		public void AddSpeFishCreateInfo (LogicSpeFishCreateInfo lgs)
		{
			// The delay starts at 0, so the fish is created on the next Update whatever the screen
			// status is.
			SpeCreateInfo speCreateInfo = new SpeCreateInfo ();
			speCreateInfo.bCycle = lgs.bCycle;
			speCreateInfo.iCreateFrame = lgs.iCreateFrame;
			speCreateInfo.iCurDelayTime = 0;
			speCreateInfo.iFishType = lgs.iFishType;
			speCreateInfo.iMainID = lgs.iFishMainID;
			speCreateInfo.iMultiFlag = lgs.iMultiFlag;
			speCreateInfo.motherMainID = lgs.motherMainID;
			speCreateInfo.iTrackOrScript = lgs.iTrackOrScript;
			this.m_vcSpeCreateInfo.Add (speCreateInfo);
		}
		/*
		声   名 :创建一条特殊鱼或一组特殊鱼
		函数参数:
		int iFishType			[in]  :鱼的类型（100为鱼组）
		int iMainID				[in]  :鱼的ID（主ID）
		int iCreateFrame		[in]  :创建时的帧数
		int iTrackOrScript		[in]  :轨迹ID或脚本ID
		uint iMultiFlag			[in]  :这组中的鱼哪些需要被创建
		bool bCycle				[in]  :是否循环
		int motherMainID		[in]  :母鱼的ID
		*/
		private void CreateSpeFish (int iFishType, int iMainID, int iCreateFrame, int iTrackOrScript, uint iMultiFlag, bool bCycle, int motherMainID = 0)
		{
			// The offset is applied only when the screen status is 0 and the creation frame has
			// been reached; otherwise the fish starts at 0. For example, a current frame of 120
			// and a creation frame of 100 give an offset of 20. The mask is cast from uint, so
			// values above int.MaxValue turn negative, and Reset then applies no mask.
			int iNowFrameIndex = 0;
			if ((int)((PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_screenStatus) == 0 && this.m_iNowTollGateFrameIndex >= iCreateFrame)
			{
				iNowFrameIndex = this.m_iNowTollGateFrameIndex - iCreateFrame;
			}
			if (iFishType == 100)
			{
				this.CreatFishGroup (iTrackOrScript, 0, iMainID, iNowFrameIndex, (int)iMultiFlag, Teach_FishTollGate.generalType.SPECIAL);
			}
			else
			{
				FishGeneralInfo fishGeneralInfo = Teach_GameContain.Instance().GetIdleFishGeneral();
				fishGeneralInfo.iFishType = iFishType;
				if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
				{
					fishGeneralInfo.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
				}
				fishGeneralInfo.bBigFish = true;
				fishGeneralInfo.iMainID = iMainID;
				fishGeneralInfo.iSubID = 0;
				fishGeneralInfo.iTrackID = iTrackOrScript;
				fishGeneralInfo.iXMov = 0;
				fishGeneralInfo.iYMov = 0;
				fishGeneralInfo.iZMov = 0;
				fishGeneralInfo.iNowFrameIndex = iNowFrameIndex;
				fishGeneralInfo.bCycle = bCycle;
				// Only this path carries bCycle and a mother ID; the other single-fish paths set
				// bCycle to false.
				fishGeneralInfo.motherMainID = motherMainID;
				Teach_GameContain.Instance().AddFishGeneral (fishGeneralInfo, Teach_FishTollGate.generalType.SPECIAL);
			}
		}
		/*
		声   名 :获得当前渔场ID
		返回参数:
		int	(OUT)	:当前渔场ID
		*/
		public int GetNowTollGateID ()
		{
			return this.m_iNowTollGateID;
		}
		/*
		声   名 :当前渔场已经运行到多少帧了
		返回参数:
		int	(OUT)	:当前渔场已经运行到多少帧了
		*/
		public virtual int GetNowTollGateFrameIndex ()
		{
			return this.m_iNowTollGateFrameIndex;
		}
		/*
		声   名 :设置当前渔场已经运行到多少帧了
		函数参数:
		int iNowTollGameFrameIndex	[in]  :帧数
		*/
		public virtual void SetNowTollGateFrameIndex (int iNowTollGameFrameIndex)
		{
			this.m_iNowTollGateFrameIndex = iNowTollGameFrameIndex;
		}
		/*
		声   名 :删除所有的组
		*/
		public void ClearGroup ()
		{
			// Dropped groups are not moved to the free pool, and the pool itself is kept.
			this.m_vcFishGroup.Clear ();
			this.m_vcSpeCreateInfo.Clear ();
		}
		/*
		声   名 :获得当前渔场的样本ID
		*/
		public int GetNowTollGateRandSwatchID ()
		{
			return this.m_iNowFishRandSwatchID;
		}
		/*
		声   名 :获得当前渔场的阵型ID
		*/
		public int GetNowTollGateFixedLineupID ()
		{
			return this.m_iNowFishFixedLineupID;
		}

		public int GetTollGateLeftTime ()
		{
			// Integer division truncates the result. For example, a maximum of 12000, a current
			// frame of 11000 and a FRAME_TIME of 50 give (1000 * 50) / 1000 = 50 seconds. The
			// result goes negative once the frame passes the maximum.
			return (this.m_iNowTollGateMaxFrame - this.m_iNowTollGateFrameIndex) * BY_GameGlobalParam.FRAME_TIME / 1000;
		}

		public int GetTollGateNowTime ()
		{
			// Elapsed whole seconds since the stage frame counter was last set.
			return this.m_iNowTollGateFrameIndex * BY_GameGlobalParam.FRAME_TIME / 1000;
		}

		protected void JudgeIfNeedCreatSwatchFish (bool bNeedCreate, List<FishInSwatchDef> vcNeedCreateFish)
		{
			this.m_fishRandSwatch.update (bNeedCreate, vcNeedCreateFish);
		}

		protected void JudgeIfNeedCreateLineupFish (ref bool bInLineupFrame, List<FishInLineupDef> vcNeedCreateFish)
		{
			// The scheduler's activation frames are relative to the lineup start. Adding
			// GetNowStartFrame converts them to stage frames, and the list items are changed in
			// place.
			bInLineupFrame = false;
			this.m_fishLineUp.Update (ref bInLineupFrame, vcNeedCreateFish);

			if (vcNeedCreateFish.Count > 0)
			{
				for (int i = 0; i < vcNeedCreateFish.Count; ++i)
				{
					vcNeedCreateFish [i].iActFrame = vcNeedCreateFish [i].iActFrame + this.m_fishLineUp.GetNowStartFrame ();
				}
			}
		}
		/*
		声   名 :创建一组鱼
		函数参数:
		int iScriptID			[in]  :脚本ID
		int iTrackID			[in]  :轨迹ID（无视脚本中的ID）
		int iMainID				[in]  :鱼的ID（主ID）
		int iFrameIndex			[in]  :进入相对于脚本本身的运行节点（用于屏蔽）
		int iMultiFishFlag	[in]  :这组中的鱼哪些需要被创建
		int type					[in]  :该组中鱼的类型
		返回参数:
		Teach_FishGroup (OUT)	:创建好的组
		*/
		private Teach_FishGroup CreatFishGroup (int iScriptID, int iTrackID, int iMainID, int iFrameIndex, int iMultiFishFlag, Teach_FishTollGate.generalType type)
		{
			// The group is added to the active list before Reset, so it stays active even when its
			// script is unknown. Calling Update iFrameIndex times with iFrameVal set to
			// iFrameIndex replays that many script frames at once. For example, with 3, a fish
			// activated at script frame 1 starts at 2. The queued fish reach the container only
			// when the stage Update drains the group.
			Teach_FishGroup fishGroup = null;
			if (this.m_vcFreeFishGroup.Count > 0)
			{
				fishGroup =this.m_vcFreeFishGroup [0];
				this.m_vcFreeFishGroup.RemoveAt (0);
			}
			else
			{
				fishGroup = new Teach_FishGroup ();
			}

			BY_GameTableItem gameItem = GDUtil.tableItem as BY_GameTableItem;

			
			this.m_vcFishGroup.Add (fishGroup);
			fishGroup.Reset (iMainID, iScriptID, iTrackID, iMultiFishFlag, type);
			for (int i = 0; i < iFrameIndex; i++)
			{
				fishGroup.Update (iFrameIndex);
			}
			return fishGroup;
		}

	}

    /// <summary>
    /// Static cache of stage definitions keyed by stage ID, shared by every caller in the process.
    /// </summary>
    public class FishTollGateUtil
	{
		private static Dictionary<int, TollGateInfoDef> m_mapTollGate = new Dictionary<int, TollGateInfoDef>();
		public const string TOLL_GATE_DATA_PATH = "Game/speUse/toll_gate";

		public static void SetTollGateData (ref BY_FishTollGateData tollGateData)
		{
			// Fills the static map from the loaded asset.
			tollGateData.Decompression (ref m_mapTollGate);
		}

		public static void CheckData ()
		{
			// Logs the entry count and a sum of keys and fields so loaded data can be compared.
			// The long accumulator avoids int overflow across many entries.
			long sum = 0;
			foreach (var item in m_mapTollGate)
			{
				sum += item.Key;
				sum += item.Value.iTollGateBackID;
				sum += item.Value.iTollGateConTime;
				sum += item.Value.iNextTollGateID;
				sum += item.Value.iFishRandSwatchID;
				sum += item.Value.iFishFixedLinupID;
			}
			UnityEngine.Debug.Log("Data check6" + " size:" + FishTollGateUtil.m_mapTollGate.Count + " sum:" + sum);
        }

		/*
声   名 :载入所有的关卡信息
*/
		public static void LoadAllTollGateData ()
		{
			// Loading happens once; after ClearAllTollGate the next call loads again. The "as"
			// cast yields null when the asset is of another type.
			if (m_mapTollGate.Count > 0)
			{
				return;
			}

			UnityEngine.Object asset = AssetUtil.GetAsset (0, TOLL_GATE_DATA_PATH, true);
			BY_FishTollGateData tollGateData = asset as BY_FishTollGateData;
			FishTollGateUtil.SetTollGateData(ref tollGateData);
        }


		/*
        声   名 :生成默认的渔场信息
        函数参数:
        Dictionary<int, TollGateInfoDef> mapData	[out] :生成的渔场信息
        */
		public static void ParseAllTollGateData (Dictionary<int, TollGateInfoDef> mapData)
		{


			// Writes three default stages, keyed 1 to 3, each lasting 600 seconds and chained 1 to
			// 2 to 3 and back to 1: i=0 gives key 1 with next 2, i=1 gives key 2 with next 3, and
			// i=2 gives key 3 with next forced to 1. Dictionary.Add throws if mapData already
			// holds any of these keys.
			for (int i = 0; i < 3; i++)
			{
				TollGateInfoDef item = new TollGateInfoDef ();
				item.Rest ();
				item.iTollGateBackID = 0;
				item.iTollGateConTime = 600;
				item.iNextTollGateID = i + 2;
				if (i == 2)
				{
					item.iNextTollGateID = 1;
				}
				mapData.Add (i + 1, item);
			}
		}

		public static void ClearAllTollGate ()
		{
			m_mapTollGate.Clear ();
		}

		public static TollGateInfoDef GetTollGate (int iTollGateID)
		{
			// Unknown IDs yield null; SetNowTollGateInfo then keeps its old maximum frame.
			if (m_mapTollGate.ContainsKey (iTollGateID))
			{
				return m_mapTollGate[iTollGateID];
			}
			return null;
		}

		public static int GetNextTollGateID (int iTollGateID)
		{
			// Returns 0 when the ID is unknown or its stored entry is null.
			int iNextTollGateID = 0;
			TollGateInfoDef tollGateInfoDef = null;
			if (m_mapTollGate.TryGetValue (iTollGateID, out tollGateInfoDef) && tollGateInfoDef != null)
			{
				iNextTollGateID = tollGateInfoDef.iNextTollGateID;
			}
			return iNextTollGateID;
		}
	}
}
