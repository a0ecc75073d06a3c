/*
 * Drives fish spawning for the current toll gate one logic frame at a time. SetNowTollGateInfo
 * must run first: it stores the toll gate, random-swatch and lineup IDs, sets both spawners to the
 * given frame, and recreates fish already in play from a list of main IDs. Each Update then
 * advances the frame, fires queued special spawns, asks the lineup and then the random swatch for
 * due fish, and passes them to BY_GameContain. Fish go either singly or through pooled
 * BY_FishGroup objects that play a script. FishTollGateUtil keeps the static table of toll gate
 * definitions these IDs refer to.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.Login;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_FishTollGate
    {
        public enum generalType
        {
            LINEUP = 0,
            RANDSWITCH,
            SPECIAL
        }

        public const string IN_MSG_STOP_TOLLGATEGLOBAL_STATUS ="IN_MSG_STOP_TOLLGATEGLOBAL_STATUS";//停止关卡状态

        private const string TAG = "BY_FishTollGate ";
        //样本中鱼的最大ID数
        public const int g_iMaxSwatchFishID = 100000;
        public const int g_iVardFishGroupID = 300050;

        public static BY_FishTollGate m_instance;

        protected int m_iNowTollGateID;
        protected int m_iNowTollGateFrameIndex; //当前关卡进行到的帧数
        /// <summary>
        /// Length of the toll gate in frames, derived from its configured time. It keeps its old
        /// value when the toll gate ID is unknown.
        /// </summary>
        protected int m_iNowTollGateMaxFrame;
        //当前关卡所对应的随机样本组ID
        protected int m_iNowFishRandSwatchID;
        //当前关卡阵型ID
        protected int m_iNowFishFixedLineupID;
        //随机样本
        protected BY_FishRandSwatch m_fishRandSwatch = new BY_FishRandSwatch();
        //阵列
        protected BY_FishLineup m_fishLineUp = new BY_FishLineup();

        /// <summary>
        /// Groups that are still emitting fish. Update moves each finished one to
        /// m_vcFreeFishGroup, which CreatFishGroup draws from before allocating a new group.
        /// </summary>
        public List<BY_FishGroup> m_vcFishGroup = new List<BY_FishGroup>();
        public List<BY_FishGroup> m_vcFreeFishGroup = new List<BY_FishGroup>();
        public List<BY_FishGroup> m_vcSpeFishGroup = new List<BY_FishGroup>();

        /// <summary>
        /// Scratch lists refilled on every Update, so no lists are allocated per frame.
        /// </summary>
        private List<FishInLineupDef> m_vcCreateLineupFish = new List<FishInLineupDef>();
        private List<FishInSwatchDef> m_vcTempCrateFishInfo = new List<FishInSwatchDef>();
        /// <summary>
        /// 断线重连专用，用于存储数据
        /// </summary>
        protected List<RestorionFishFrameInfoDef> m_vcRestorionFishFrame = new List<RestorionFishFrameInfoDef>();

        /// <summary>
        /// Special spawns waiting out their delay; ClearGroup empties this list.
        /// </summary>
        private List<SpeCreateInfo> m_vcSpeCreateInfo = new List<SpeCreateInfo>();

        public BY_FishTollGate()
        {
        }
        /// <summary>
        /// Resets the counters and both spawners to ID 0. It leaves the group lists and pending
        /// special spawns alone; ClearGroup clears those.
        /// </summary>
        public virtual void Reset()
        {
            m_iNowTollGateID = 0;
            m_iNowTollGateFrameIndex = 0;
            m_iNowTollGateMaxFrame = 0;

            m_iNowFishRandSwatchID = 0;
            m_iNowFishFixedLineupID = 0;
            m_fishRandSwatch.Reset(0, 0);
            m_fishLineUp.Reset(0, 0);
            //断线重连专用，用于存储数据
            m_vcRestorionFishFrame.Clear();
        }

        public virtual void Update()
        {
            // The frame advances before anything else, so every step below sees the new index.
            m_iNowTollGateFrameIndex++;

            // Pending special spawns count down even when the screen is not NORMAL. With the delay
            // of 0 set by AddSpeFishCreateInfo, an entry drops to -1 and fires on the first Update
            // after it was added.
            for (int i=0; i<m_vcSpeCreateInfo.Count; ++i)
            {
                SpeCreateInfo speCreate = m_vcSpeCreateInfo[i];
                speCreate.iCurDelayTime--;

                if (speCreate.iCurDelayTime <= 0)
                {
                    CreateSpeFish(speCreate.iFishType,speCreate.iMainID,speCreate.iCreateFrame,speCreate.iTrackOrScript,speCreate.iMultiFlag,speCreate.bCycle,speCreate.motherMainID);
                    // The list is being walked forward while entries are removed, so i steps back
                    // to visit the entry that slid into this slot.
                    m_vcSpeCreateInfo.RemoveAt(i);
                    i--;
                }
            }

            // Outside the NORMAL screen status nothing new is spawned, and existing groups are not
            // advanced this frame.
            if ((GDUtil.tableItem as BY_GameTableItem).m_screenStatus != BY_GameTableItem.ScreenStatus.NORMAL)
                return;
            bool bNeedCreate = false;
            m_vcCreateLineupFish.Clear();
            // The lineup is asked first. While it reports being inside its own frames, the random
            // swatch is called with false.
            JudgeIfNeedCreateLineupFish(ref bNeedCreate, m_vcCreateLineupFish);
            if (m_vcCreateLineupFish.Count > 0)
            {
                for (int i = 0; i < m_vcCreateLineupFish.Count; i++)
                {
                    FishInLineupDef creInfoDef = m_vcCreateLineupFish[i];
                    // Lineup entries are always created as groups that start at frame 0.
                    CreatFishGroup(creInfoDef.iScriptID, 0, creInfoDef.iMainID, 0, 0, BY_FishTollGate.generalType.LINEUP);
                }
            }

            m_vcTempCrateFishInfo.Clear();
            JudgeIfNeedCreatSwatchFish(!bNeedCreate, m_vcTempCrateFishInfo);
            if (m_vcTempCrateFishInfo.Count > 0)
            {
                for (int i = 0; i < m_vcTempCrateFishInfo.Count; i++)
                {
                    FishInSwatchDef creInfoDef = m_vcTempCrateFishInfo[i];
                    // Type 100 routes the entry to a group playing script iTrackOrScriptID, with
                    // iExistFramesOrTrack as its track. Any other type is a single fish on track
                    // iTrackOrScriptID.
                    if (creInfoDef.iFishType == 100)
                    {
                        CreatFishGroup(creInfoDef.iTrackOrScriptID, creInfoDef.iExistFramesOrTrack, creInfoDef.iMainID, 0, 0, BY_FishTollGate.generalType.RANDSWITCH);
                    }
                    else
                    {
                        FishGeneralInfo tgFishInfoClass = BY_GameContain.Instance().GetIdleFishGeneral();
                        tgFishInfoClass.iFishType = creInfoDef.iFishType;
                        // A positive fishNum_ForcedDisplay2 overrides the spawned type, here and
                        // in the other single-fish paths.
                        if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
                        {
                            tgFishInfoClass.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
                        }
                        tgFishInfoClass.bBigFish = true;
                        tgFishInfoClass.iMainID = creInfoDef.iMainID;
                        tgFishInfoClass.iSubID = 0;
                        tgFishInfoClass.iTrackID = creInfoDef.iTrackOrScriptID;
                        tgFishInfoClass.iXMov = 0;
                        tgFishInfoClass.iYMov = 0;
                        tgFishInfoClass.iZMov = 0;
                        tgFishInfoClass.iNowFrameIndex = 0;
                        tgFishInfoClass.bCycle = false;
                        BY_GameContain.Instance().AddFishGeneral(tgFishInfoClass, BY_FishTollGate.generalType.RANDSWITCH);
                    }
                }
            }

            // Each active group advances one step, and every fish it queued is passed on at once
            // with the group's own general type.
            for (int i = 0; i < m_vcFishGroup.Count; i++)
            {
                m_vcFishGroup[i].Update(0);
                while (m_vcFishGroup[i].m_queFishGenerals.Count > 0)
                {
                    BY_GameContain.Instance().AddFishGeneral(m_vcFishGroup[i].m_queFishGenerals.Dequeue(),m_vcFishGroup[i].m_generalType);
                }
                // Exhausted groups return to the pool; i-- keeps the loop on the entry that moved
                // into this index.
                if (m_vcFishGroup[i].IsAllFishCreate())
                {
                    this.m_vcFreeFishGroup.Add(this.m_vcFishGroup[i]);
                    m_vcFishGroup.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 入场时需要调用此接口，设置当前关卡信息
        /// </summary>
        /// <param name="iNowTollGateID"></param>
        /// <param name="iNowRandSwatchID"></param>
        /// <param name="iNowFishLineupID"></param>
        /// <param name="iNowFrameIndex"></param>
        /// <param name="vcMainID"></param>
        public void SetNowTollGateInfo(int iNowTollGateID, int iNowRandSwatchID, int iNowFishLineupID, int iNowFrameIndex, List<int> vcMainID, List<int> vcMultiFishFlag)
        {
            if (CPrint.isPrint)
                Debug.Log("BY_FishTollGate 当前关卡ID=" + iNowTollGateID + ",关卡随机样本ID=" + iNowRandSwatchID+",关卡固定阵型ID="+ iNowFishLineupID + ",当前关卡运行到多少帧=" + iNowFrameIndex);

            m_iNowTollGateID = iNowTollGateID;
            m_iNowFishRandSwatchID = iNowRandSwatchID;
            m_iNowFishFixedLineupID = iNowFishLineupID;
            // The frame index and both spawners are set to the entry frame, so later Updates
            // continue from there rather than from zero.
            SetNowTollGateFrameIndex(iNowFrameIndex);
            m_fishRandSwatch.Reset(m_iNowFishRandSwatchID, iNowFrameIndex);
            m_fishLineUp.Reset(m_iNowFishFixedLineupID, iNowFrameIndex);
            ClearGroup();//清掉所有鱼群

            TollGateInfoDef defTollGate = FishTollGateUtil.GetTollGate(m_iNowTollGateID);
            if (CPrint.isPrint)
                Debug.Log("BY_FishTollGate 关卡信息对象=" + defTollGate);

            if (defTollGate != null)
            {
                // Converts seconds to frames: iTollGateConTime of 600 with a FRAME_TIME of 50
                // gives 600*1000/50 = 12000 frames. Integer division drops any remainder.
                m_iNowTollGateMaxFrame = defTollGate.iTollGateConTime * 1000 / BY_GameGlobalParam.FRAME_TIME;
            }
            if (CPrint.isPrint)
                Debug.Log("BY_FishTollGate vcMainID.Count=" + vcMainID.Count);

            // vcMultiFishFlag is read at the same index as vcMainID, so it must be at least as
            // long.
            for (int i = 0; i < vcMainID.Count; i++)
            {
                // Only IDs below g_iMaxSwatchFishID are looked up in the random swatch; larger IDs
                // are skipped here.
                if (vcMainID[i] < g_iMaxSwatchFishID)
                {
                    FishInSwatchDef info = FishRandSwatchUtil.JudgeIfHaveFish(m_iNowFishRandSwatchID, vcMainID[i]);
                    if (info == null)
                    {
                        Debug.Log("BY_FishTollGate ERROR:" + string.Format("SetTGInfoForEnterInGame no find this RandSwatchID:swatchid[{0}],mainid[{1}]", m_iNowFishRandSwatchID, vcMainID[i]));
                        continue;
                    }
                    // Frames the fish has already lived are the current frame minus its activation
                    // frame, e.g. 500 - 380 = 120. A fish whose activation frame is still ahead
                    // gives a negative value and is skipped.
                    int _iNowFrameIndex = m_iNowTollGateFrameIndex - info.iActFrame;
                    if (_iNowFrameIndex < 0)
                    {
                        Debug.Log("BY_FishTollGate ERROR:" + _iNowFrameIndex + " < 0");
                        continue;
                    }
                    if (info.iFishType != 100)
                    {
                        FishGeneralInfo tgFishInfoClass = BY_GameContain.Instance().GetIdleFishGeneral();
                        tgFishInfoClass.iFishType = info.iFishType;
                        if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
                        {
                            tgFishInfoClass.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
                        }
                        tgFishInfoClass.bBigFish = true;
                        tgFishInfoClass.iMainID = vcMainID[i];
                        tgFishInfoClass.iSubID = 0;
                        tgFishInfoClass.iTrackID = info.iTrackOrScriptID;
                        tgFishInfoClass.iXMov = 0;
                        tgFishInfoClass.iYMov = 0;
                        tgFishInfoClass.iZMov = 0;
                        tgFishInfoClass.iNowFrameIndex = _iNowFrameIndex;
                        tgFishInfoClass.bCycle = false;
                        BY_GameContain.Instance().AddFishGeneral(tgFishInfoClass, BY_FishTollGate.generalType.SPECIAL);
                    }
                    else
                    {
                        // CreatFishGroup fast-forwards the group by the elapsed frames.
                        CreatFishGroup(info.iTrackOrScriptID, info.iExistFramesOrTrack, vcMainID[i], _iNowFrameIndex, vcMultiFishFlag[i], BY_FishTollGate.generalType.SPECIAL);
                    }
                }
            }
        }

        public void AddSpeFishCreateInfo(LogicSpeFishCreateInfo lgs)
        {
            SpeCreateInfo speCreate = new SpeCreateInfo();
            speCreate.bCycle = lgs.bCycle;
            speCreate.iCreateFrame = lgs.iCreateFrame;
            // A delay of 0 means the next Update creates this spawn.
            speCreate.iCurDelayTime = 0;
            speCreate.iFishType = lgs.iFishType;
            speCreate.iMainID = lgs.iFishMainID;
            speCreate.iMultiFlag = lgs.iMultiFlag;
            speCreate.iTrackOrScript = lgs.iTrackOrScript;
            speCreate.motherMainID = lgs.motherMainID;
            m_vcSpeCreateInfo.Add(speCreate);
        }

        private void CreateSpeFish(int iFishType, int iMainID, int iCreateFrame, int iTrackOrScript, uint iMultiFlag, bool bCycle, int motherMainID = 0)
        {
            // Starts at frame 0 unless the screen is NORMAL and the creation frame has been
            // reached. In that case it starts the difference in, e.g. current frame 1000 with
            // create frame 990 gives 10.
            int _iNowFrameIndex = 0;
            //不处于入场状态的鱼，需要即时更新数据
            if ((GDUtil.tableItem as BY_GameTableItem).m_screenStatus == BY_GameTableItem.ScreenStatus.NORMAL)
            {
                if (m_iNowTollGateFrameIndex >= iCreateFrame)
                {
                    _iNowFrameIndex = m_iNowTollGateFrameIndex - iCreateFrame;
                }
            }

            if (iFishType == 100)
            {
                // Special groups get track 0, and the multi flag is narrowed to int.
                CreatFishGroup(iTrackOrScript, 0, iMainID, _iNowFrameIndex, (int)iMultiFlag, BY_FishTollGate.generalType.SPECIAL);
            }
            else
            {
                FishGeneralInfo tgFishInfoClass = BY_GameContain.Instance().GetIdleFishGeneral();
                tgFishInfoClass.iFishType = iFishType;
                if (BY_LoginMain.fishNum_ForcedDisplay2 > 0)
                {
                    tgFishInfoClass.iFishType = BY_LoginMain.fishNum_ForcedDisplay2;
                }
                tgFishInfoClass.bBigFish = true;
                tgFishInfoClass.iMainID = iMainID;
                tgFishInfoClass.iSubID = 0;
                tgFishInfoClass.iTrackID = iTrackOrScript;
                tgFishInfoClass.iXMov = 0;
                tgFishInfoClass.iYMov = 0;
                tgFishInfoClass.iZMov = 0;
                tgFishInfoClass.iNowFrameIndex = _iNowFrameIndex;
                tgFishInfoClass.bCycle = bCycle;
                // motherMainID is set only on this single-fish path; groups do not receive it.
                tgFishInfoClass.motherMainID = motherMainID;
                BY_GameContain.Instance().AddFishGeneral(tgFishInfoClass, BY_FishTollGate.generalType.SPECIAL);
            }
        }

        /// <summary>
        /// 获取当前关卡的ID
        /// </summary>
        /// <returns></returns>
        public int GetNowTollGateID()
        {
            return m_iNowTollGateID;
        }

        public virtual int GetNowTollGateFrameIndex()
        {
            return m_iNowTollGateFrameIndex;
        }

        public virtual void SetNowTollGateFrameIndex(int iNowTollGameFrameIndex)
        {
            m_iNowTollGateFrameIndex = iNowTollGameFrameIndex;
        }

        /// <summary>
        /// Drops active groups and pending special spawns but keeps the free pool for reuse.
        /// </summary>
        public void ClearGroup()
        {
            m_vcFishGroup.Clear();
            m_vcSpeCreateInfo.Clear();
        }

        public int GetNowTollGateRandSwatchID()
        {
            return m_iNowFishRandSwatchID;
        }

        public int GetNowTollGateFixedLineupID()
        {
            return m_iNowFishFixedLineupID;
        }

        public int GetTollGateLeftTime()
        {
            // Gives the remaining seconds by integer division. For example, a maximum of 12000
            // frames and a current frame of 11000 at 50 ms give 1000*50/1000 = 50. The result goes
            // negative once the frame passes the maximum.
            return (m_iNowTollGateMaxFrame - m_iNowTollGateFrameIndex) * BY_GameGlobalParam.FRAME_TIME / 1000;
        }

        public int GetTollGateNowTime()
        {
            return m_iNowTollGateFrameIndex * BY_GameGlobalParam.FRAME_TIME / 1000;
        }
        protected void JudgeIfNeedCreatSwatchFish(bool bNeedCreate, List<FishInSwatchDef> vcNeedCreateFish)
        {
            m_fishRandSwatch.update(bNeedCreate, vcNeedCreateFish);
        }

        protected void JudgeIfNeedCreateLineupFish(ref bool bInLineupFrame,List<FishInLineupDef> vcNeedCreateFish)
        {
            bInLineupFrame = false;
            m_fishLineUp.Update(ref bInLineupFrame, vcNeedCreateFish);
            if (vcNeedCreateFish.Count > 0)
            {
                for (int i = 0; i < vcNeedCreateFish.Count; i++)
                {
                    // Lineup fish come back with frames relative to the lineup; adding its start
                    // frame makes them relative to the toll gate. This changes the returned
                    // entries themselves.
                    vcNeedCreateFish[i].iActFrame += m_fishLineUp.GetNowStartFrame();
                }
            }
        }
       

        /// <summary>
        /// 创建鱼群对象
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <param name="iTrackID"></param>
        /// <param name="iMainID"></param>
        /// <param name="iFrameIndex">从第几帧开始</param>
        /// <param name="iMultiFishFlag">多条鱼标志位</param>
        /// <returns></returns>
        private BY_FishGroup CreatFishGroup(int iScriptID, int iTrackID, int iMainID, int iFrameIndex, int iMultiFishFlag, BY_FishTollGate.generalType type)
        {
            BY_FishGroup creator = null;
            // Groups are taken from the front of the pool, and a new one is built only when the
            // pool is empty.
            if (m_vcFreeFishGroup.Count > 0)
            {
                creator = m_vcFreeFishGroup[0];
                m_vcFreeFishGroup.RemoveAt(0);
            }
            else
            {
                creator = new BY_FishGroup();
            }
            BY_GameTableItem gm = GDUtil.tableItem as BY_GameTableItem;
            // The group is added to the active list before Reset, so Update will drain and recycle
            // it like any other group.
            m_vcFishGroup.Add(creator);
            creator.Reset(iMainID, iScriptID, iTrackID, iMultiFishFlag, type);
            // Catches the group up by calling Update iFrameIndex times, e.g. three calls for a
            // start three frames in. Fish it queues meanwhile are passed to BY_GameContain by the
            // next Update.
            for (int i = 0; i < iFrameIndex; i++)
            {
                creator.Update(iFrameIndex);
            }
            return creator;
        }

    }


    /// <summary>
    /// 脚本对象
    /// </summary>
    public class FishTollGateUtil
    {
        /// <summary>
        /// 鱼脚本数据的路径，Resource下面的
        /// </summary>
        public const string TOLL_GATE_DATA_PATH = "Game/speUse/toll_gate";

        /// <summary>
        /// 鱼工具脚本工具脚本数据类
        /// </summary>
        private static Dictionary<int, TollGateInfoDef> m_mapTollGate = new Dictionary<int, TollGateInfoDef>();

        public static void SetTollGateData(ref Data.BY_FishTollGateData tollGateData)
        {
            // Decompression writes straight into the shared table through the ref argument.
            tollGateData.Decompression(ref m_mapTollGate);
        }

        public static void CheckData()
        {
            // Sums the key and all five fields of every toll gate and logs the total with the
            // count, giving one number to compare between loads.
            long m_sum = 0;
            foreach (KeyValuePair<int, TollGateInfoDef> v in m_mapTollGate)
            {
                m_sum += v.Key;
                m_sum += v.Value.iTollGateBackID;
                m_sum += v.Value.iTollGateConTime;
                m_sum += v.Value.iNextTollGateID;
                m_sum += v.Value.iFishRandSwatchID;
                m_sum += v.Value.iFishFixedLinupID;
            }
            Debug.Log("Data check6 size:" + m_mapTollGate.Count + " sum:" + m_sum);
        }

        public static void LoadAllTollGateData()
        {
            // A non-empty table counts as loaded; an empty result lets the next call try again.
            if (m_mapTollGate.Count > 0)
            {
                return;
            }
            UnityEngine.Object obj = AssetUtil.GetAsset(0, TOLL_GATE_DATA_PATH, true);
            Data.BY_FishTollGateData tollGateData = obj as Data.BY_FishTollGateData;
            SetTollGateData(ref tollGateData);
        }

        public static void ParseAllTollGateData(Dictionary<int, TollGateInfoDef> mapData)
        {
            // Builds three fixed entries, IDs 1 to 3, each with time 600 and next IDs 2, 3 and
            // back to 1, so the gates form a loop. If keys 1 to 3 already exist in mapData, Add
            // throws.
            for (int i = 0; i < 3; i++)
            {
                TollGateInfoDef defDemo = new TollGateInfoDef();
                defDemo.Rest();
                defDemo.iTollGateBackID = 0;
                defDemo.iTollGateConTime = 600;
                defDemo.iNextTollGateID = i + 2;
                if (i == 2)
                {
                    defDemo.iNextTollGateID = 1;
                }
                mapData.Add(i + 1, defDemo);
            }
        }

        public static void ClearAllTollGate()
        {
            m_mapTollGate.Clear();
        }

        public static TollGateInfoDef GetTollGate(int iTollGateID)
        {
            // An unknown ID gives null, which SetNowTollGateInfo handles by keeping its old
            // maximum frame.
            if (m_mapTollGate.ContainsKey(iTollGateID))
            {
                return m_mapTollGate[iTollGateID];
            }
            return null;
        }

        public static int GetNextTollGateID(int iTollGateID)
        {
            int id = 0;
            TollGateInfoDef def = null;
            // Returns 0 when the ID is unknown.
            if (m_mapTollGate.TryGetValue(iTollGateID, out def) && null != def)
            {
                id = def.iNextTollGateID;
            }
            return id;
        }
    }

    public class TollGateInfoDef
    {
        public int iTollGateBackID;
        public int iTollGateConTime;
        public int iNextTollGateID;
        public int iFishRandSwatchID;
        public int iFishFixedLinupID;

        public TollGateInfoDef()
        {
        }
        /// <summary>
        /// Zeroes all five fields so an instance can be reused.
        /// </summary>
        public void Rest()
        {
            this.iTollGateBackID = 0;
            this.iTollGateConTime = 0;
            this.iNextTollGateID = 0;
            this.iFishRandSwatchID = 0;
            this.iFishFixedLinupID = 0;
        }
    }
}
