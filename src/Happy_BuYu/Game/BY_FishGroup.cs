/*
 * Releases the fish of one scripted group over successive frames. Reset loads the script by ID and
 * marks subfish slots. Each Update pulls the script's next frame, takes idle fish records from
 * BY_GameContain, fills them and queues them in m_queFishGenerals for the caller to drain. The
 * slot flags are shared between Reset and Update, and once the last subfish is reached
 * m_bAllFishCreate blocks further updates, so each group needs Reset before its Updates.
 */
using System.Collections;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_FishGroup
    {
        public const int MAX_SUB_NUM = 31;

        public int m_iGroupMainID;  //鱼的组ID
        public int m_iFishScriptID; //这个鱼组用哪个脚本
        public int m_iTrackID;      //用那个航点
        public BY_FishTollGate.generalType m_generalType;

        /// <summary>
        /// One flag per subfish slot, indexed by subfish number − 1; a value of 1 means the subfish
        /// was already created or was masked out by Reset.
        /// </summary>
        public sbyte[] m_cSubLiveFlag = new sbyte[MAX_SUB_NUM];
		
        private BY_FishScript m_fishScript = new BY_FishScript();
        /// <summary>
        /// Filled by Update for the caller to dequeue; Reset clears it.
        /// </summary>
        public Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();

		private int     m_iNowSubFishID;
		private int     m_iFishNumInScript;
		private bool    m_bAllFishCreate;	// 所有的鱼要初始化，然后创建。

		public BY_FishGroup()
		{
			
		}

		// 初始化
		public bool Reset(int iGroupMainID, int iScriptID, int iTarckID, int iMultiFishFlag, BY_FishTollGate.generalType generalType)
		{
            m_iGroupMainID = iGroupMainID;
            m_iFishScriptID = iScriptID;
            m_iTrackID = iTarckID;

            m_iNowSubFishID = 0; 
			m_bAllFishCreate = false;
            m_generalType = generalType;
            m_queFishGenerals.Clear();

			// 根据脚本ID找出这个鱼组的脚本数据
			List<ScriptFrameDef> lisScriptFrames = FishScriptUtil.GetScriptInfoByID(m_iFishScriptID);
			// An unknown script ID returns false; the IDs assigned above remain set.
			if(lisScriptFrames == null)
			{
                UnityEngine.Debug.Log(string.Format("FishGroup set not have this scriptID[{0}]", m_iFishScriptID));
				return false;
			}

			// 这个脚本有几个子项
            m_iFishNumInScript = lisScriptFrames.Count;

            m_fishScript.Reset(iScriptID, 0);
            for (int i = 0; i < m_cSubLiveFlag.Length; i++)
            {
                m_cSubLiveFlag[i] = 0;
            }

            //设置不显示
            if (iMultiFishFlag > 0)
            {
                // A set bit n in iMultiFishFlag keeps subfish n+1, while a clear bit marks that
                // slot as done so Update skips it. For the flag 0b101, subfishes 1 and 3 are
                // created and 2 is skipped. A flag of 0 or below leaves all slots open.
                for (int n = 0; n < m_cSubLiveFlag.Length; n++)
                {
                    if (((iMultiFishFlag >> n) & 1) == 0)
                    {
                        m_cSubLiveFlag[n] = 1;
                    }
                }
            }
			return true;
		}

		// 每帧更新鱼组信息。此函数会把鱼组中的鱼放达到鱼现世坐标后，从队列中取出来清空。
		public void Update(int iFrameVal)
		{
			if(m_bAllFishCreate)
			{
				return;
			}

			List<ScriptFrameDef> lisCurSubFish = new List<ScriptFrameDef>();
			bool result = m_fishScript.GetNextFrame(lisCurSubFish);
            if (result && lisCurSubFish.Count > 0)
			{
                for (int i = 0; i < lisCurSubFish.Count; i++)
                {
					// Subfish numbers start at 1 and advance once per entry in the frame, skipped
					// entries included.
					m_iNowSubFishID++;

					int TrackID = m_iTrackID;
                    // A group track of 0 lets each subfish use the track from its own script
                    // entry.
                    if (TrackID == 0)
					{
						TrackID = lisCurSubFish[i].iTrackID;
					}

					int iNowFrameIndex = 0;
					// With a positive iFrameVal, each fish starts at iFrameVal minus its
					// activation frame; for 100 and 40 that is frame 60. Otherwise it starts at 0.
					if(iFrameVal > 0)
					{
                        iNowFrameIndex = iFrameVal - lisCurSubFish[i].iActFrameIndex;
					}

                    if (m_cSubLiveFlag[m_iNowSubFishID - 1] == 1)
                    {
                        // Creation ends at the script's last subfish when the script fits in 31
                        // slots, or at slot 31 otherwise.
                        if ((m_iFishNumInScript <= MAX_SUB_NUM && m_iNowSubFishID == m_iFishNumInScript) || m_iNowSubFishID >= MAX_SUB_NUM)
                        {
                            m_bAllFishCreate = true;
                            break;
                        }
                        continue;
                    }

                    // Records come from a shared pool, so each field used here is reassigned,
                    // including resetting bCycle to false.
                    FishGeneralInfo fishGeneralInfo = BY_GameContain.Instance().GetIdleFishGeneral();
                    fishGeneralInfo.iFishType = lisCurSubFish[i].iFishType;
                    // 机器人测试下使用，强制显示
                    if (Happy_BuYu.Login.BY_LoginMain.fishNum_ForcedDisplay2 > 0)
                    {
                        fishGeneralInfo.iFishType = Happy_BuYu.Login.BY_LoginMain.fishNum_ForcedDisplay2;
                    }
                    
					fishGeneralInfo.bBigFish = lisCurSubFish[i].bBigFish;
					fishGeneralInfo.iMainID = m_iGroupMainID;
					fishGeneralInfo.iSubID = m_iNowSubFishID;
					fishGeneralInfo.iTrackID = TrackID;
					fishGeneralInfo.iXMov = lisCurSubFish[i].iX;
					fishGeneralInfo.iYMov = lisCurSubFish[i].iY;
					fishGeneralInfo.iZMov = lisCurSubFish[i].iZ;
					fishGeneralInfo.iNowFrameIndex = iNowFrameIndex;
                    fishGeneralInfo.bCycle = false;
					m_queFishGenerals.Enqueue(fishGeneralInfo);

                    // Marking the slot keeps a later pass from creating this subfish again.
                    m_cSubLiveFlag[m_iNowSubFishID - 1] = 1;

                    if ((m_iFishNumInScript <= MAX_SUB_NUM && m_iNowSubFishID == m_iFishNumInScript) || m_iNowSubFishID >= MAX_SUB_NUM)
                    {
                        m_bAllFishCreate = true;
                        break;
                    }
				}
			}
		}

		// 获取这个鱼组中所有鱼是否已经初始化一次。
		public bool IsAllFishCreate()
		{
			return m_bAllFishCreate;
		}

		// 获取当前脚本脚本的进度
		public int GetNowFrameIndex()
		{
			return m_fishScript.GetNowFrameIndex();
		}
	};
}
