/*
 * Drives tutorial fish animations along one of two paths, chosen per fish by whether it has an
 * Animation component. Fish with the component are played through Unity's legacy Animation states.
 * Fish without it get baked per-frame vertex arrays, and optional normals, copied into their mesh.
 * Init must run first so the baked data for each fish type is loaded into a static dictionary;
 * Register then attaches a pooled record to a fish, which Play, Stop and ChangeSpeed edit. Update
 * advances baked frames in fixed 20 ms ticks and reports the end of non-looping actions through
 * Do_ShowActEnd and the registered callback, and Clear returns the record to its pool.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.Data;
using Happy_BuYu.Common;



namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// Keeps two active record lists and two idle pools. A fish must be registered before Play,
    /// Stop, GetBStop or the per-action ChangeSpeed are called, since those use the looked-up
    /// record without checking for null.
    /// </summary>
    public class Teach_FishAnimManage : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Positions into actNameArr_FishAniAct. The stored names do not always follow the member
        /// names: Index_appear0 (9) holds "appear" and Index_caught (17) holds "struggle0".
        /// </summary>
        public enum FishAniActNameIndex
        {
            Index_swim0,
            Index_dead0,
            Index_open0,
            Index_close0,
            Index_opened0,
            Index_Beaten0,
            Index_attack0,
            Index_standby0,
            Index_standby1,
            Index_appear0,
            Index_disappear0,
            Index_jitter,
            Index_show0,
            Index_speak0,
            Index_call0,
            Index_change0,
            Index_appear1,
            Index_caught
        }

        /// <summary>
        /// The actions the tutorial's special fish name, as indexes into actNameArr_FishAniAct
        /// (SWIM2 is the show action, as BY_FishAnimManage.FishAniAct.TopAnim).
        /// </summary>
        public enum EN_ACINAME
        {
            /// <summary>
            /// Each value is the numeric position of the matching FishAniActNameIndex member, so
            /// (int)SWIM2 is 12 and actNameArr_FishAniAct[12] is "show0".
            /// </summary>
            SWIM1 = FishAniActNameIndex.Index_swim0,
            DEAD = FishAniActNameIndex.Index_dead0,
            ATTACK = FishAniActNameIndex.Index_attack0,
            SWIM2 = FishAniActNameIndex.Index_show0,
        }

        /// <summary>
        /// Invoked with the action name once a non-looping action finishes, on either path.
        /// </summary>
        public delegate void OnPlayed_Delegate_FishAni(string actName);

        /// <summary>
        /// 鱼动画动作名
        /// </summary>
        public static string[] actNameArr_FishAniAct = new string[] { "swim0", "dead0", "open0", "close0", "opened0", "Beaten0", "attack0", "standby0", "standby1", "appear", "disappear0" ,"jitter" ,"show0"
        ,"speak0"
        ,"call0"
        ,"change0"
        ,"appear1"
        ,"struggle0"
        };
        /// <summary>
        /// 动画速度倍率
        /// </summary>
        public static float speed_FishAni = 0.5f;

        /// <summary>
        /// Baked animation data per fish type, filled by Init. It is static, so every instance
        /// shares it and each type is loaded at most once.
        /// </summary>
        public static Dictionary<int, BY_FishAnimData> m_dicFishAnimData = new Dictionary<int, BY_FishAnimData>();

        private const string TAG = "Teach_FishAnimManage ";


        /// <summary>
        /// Millisecond timestamp of the last processed tick; 0 means Update has not started timing
        /// yet.
        /// </summary>
        private long m_iLastTime = 0;
        /// <summary>
        /// Records for baked vertex animation; arr_FishAniInfo_Idle holds released ones for
        /// Register_FishAniInfo to reuse.
        /// </summary>
        private List<BY_FishAnimInfo> arr_FishAniInfo = new List<BY_FishAnimInfo>();
        private List<BY_FishAnimInfo> arr_FishAniInfo_Idle = new List<BY_FishAnimInfo>();
        /// <summary>
        /// Records for fish with an Animation component; arr_FishAni_Idle is their pool.
        /// </summary>
        private List<BY_FishAnimation> arr_FishAni = new List<BY_FishAnimation>();
        private List<BY_FishAnimation> arr_FishAni_Idle = new List<BY_FishAnimation>();
        /// <summary>
        /// Length of one animation tick in milliseconds, so baked frames advance at most 50 times a
        /// second.
        /// </summary>
        private int m_frameTime = 20;

        /// <summary>
        /// Loads the baked data asset for each fish type in the profile table. Types already
        /// present, types 1000 and 1001, and types whose asset fails to load are skipped. A skipped
        /// type makes Play, GetAnimTime and IsHaveAnimationAct treat its baked actions as absent.
        /// </summary>
        public void Init()
        {
            Happy_BuYu.Game.BY_GameGlobalParam param = GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam;

            int fishType = 0;
            string strPath = string.Empty;
            Dictionary<int, FishAttribute> fishAttris = BY_FishProfiles.GetAllFishAttri();
            foreach (KeyValuePair<int, Happy_BuYu.GlobalVO.FishAttribute> kvp in fishAttris)
            {
                if (m_dicFishAnimData.ContainsKey(kvp.Value.m_iFishType))
                {
                    continue;
                }
                fishType = kvp.Value.m_iFishType;
                if (fishType == 1000 || fishType == 1001 )
                {
                    continue;
                }
                strPath = "Game/fishAnimData/" + fishType + "_anim";

                BY_FishAnimData data = AssetUtil.GetAsset(AssetType.AT_Data, strPath, true) as BY_FishAnimData;
                if (data == null)
                {
                    continue;
                }
                // Decompression runs before the data is stored, so every later read sees unpacked
                // frames.
                data.Decompression();
                m_dicFishAnimData.Add(fishType, data);
            }

        }

        /// <summary>
        /// With an Animation component, the state's speed comes from the record's speed table, so
        /// ChangeSpeed must have stored a speed for actName first. Without one, the baked record is
        /// rewound to frame 0 and takes its tick interval from the action's slot in
        /// interalArr_AllAct; UpdateAnim then advances it.
        /// </summary>
        public void Play(Teach_FishBase fishObj, string actName)
        {
            // An empty name, or a name the fish lacks, leaves the current action untouched.
            if (string.IsNullOrEmpty(actName))
            {
                return;
            }

            if (fishObj.m_pAnimation != null)
            {
                if (null == fishObj.m_pAnimation[actName])
                {
                    return;
                }
                BY_FishAnimation info = Get_FishAni(fishObj);

                fishObj.m_pAnimation[actName].speed = info.speedArr_AllAct[actName];

                info.curActName = actName;
                info.isStop = false;
                fishObj.m_pAnimation.Play(actName);
                // Fish type 58 also plays the same action, at the same speed, on its
                // eff_special_56_Fish_light Animation.
                if (fishObj.m_iFishType == 58 && fishObj.eff_special_56_Fish_light != null)
                {
                    fishObj.eff_special_56_Fish_light[actName].speed = info.speedArr_AllAct[actName];
                    fishObj.eff_special_56_Fish_light.Play(actName);
                }
            }
            else
            {
                if (!m_dicFishAnimData.ContainsKey(fishObj.m_iFishType))
                {
                    return;
                }
                if (!m_dicFishAnimData[fishObj.m_iFishType].animNames.Contains(actName))
                {
                    return;
                }

                BY_FishAnimInfo info = Get_FishAniInfo(fishObj);
                info.curActName = actName;
                // Resetting updateCount together with the frame makes the first frame step land
                // exactly curInteral_CurAct ticks later.
                info.curFrame_CurAct = 0;
                info.updateCount = 0;
                info.isStop = false;
                // This index into animNames also indexes verties, normals, wrapModes, time and
                // interalArr_AllAct.
                info.curActNameIndex = m_dicFishAnimData[fishObj.m_iFishType].animNames.IndexOf(actName);
                info.curInteral_CurAct = info.interalArr_AllAct[info.curActNameIndex];
            }
        }

        /// <summary>
        /// On the Animation path, every state is stopped, not just the current one. On the baked
        /// path the frame is only frozen; with isReset the action and counters are also cleared as
        /// Register sets them, so UpdateAnim skips the record until Play runs again.
        /// </summary>
        public void Stop(Teach_FishBase fishObj, bool isReset = false)
        {
            if (fishObj.m_pAnimation != null)
            {
                fishObj.m_pAnimation.Stop();
                Get_FishAni(fishObj).isStop = true;
            }
            else
            {
                BY_FishAnimInfo info = Get_FishAniInfo(fishObj);

                info.isStop = true;

                if (isReset)
                {
                    info.curFrame_CurAct = 0;
                    info.curInteral_CurAct = 1;
                    info.curActName = string.Empty;
                    info.updateCount = 0;
                }
            }
        }

        /// <summary>
        /// Applies one speed to each action the fish can play. Animation fish get every name in
        /// actNameArr_FishAniAct, baked fish every baked name that has an interval slot. The
        /// per-action overload still forces some actions to 1.
        /// </summary>
        public void ChangeSpeed(Teach_FishBase fishObj, float speed)
        {
            string actName = string.Empty;
            if (fishObj.m_pAnimation != null)
            {
                for (int i = 0; i < actNameArr_FishAniAct.Length; i++)
                {
                    actName = actNameArr_FishAniAct[i];
                    ChangeSpeed(fishObj, actName, speed);
                }
            }
            else
            {
                BY_FishAnimInfo info = Get_FishAniInfo(fishObj);
                if (info != null)
                {
                    for (int i = 0; i < info.interalArr_AllAct.Count; i++)
                    {
                        // Bounded by both lists so an interval slot with no matching baked name is
                        // never looked up.
                        if (i < m_dicFishAnimData[fishObj.m_iFishType].animNames.Count)
                        {
                            actName = m_dicFishAnimData[fishObj.m_iFishType].animNames[i];
                            ChangeSpeed(fishObj, actName, speed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A zero speed or empty name is ignored. Beaten0, show0 and "appear" always run at 1, and
        /// so does every action of fish type 58.
        /// </summary>
        public void ChangeSpeed(Teach_FishBase fishObj, string actName, float speed)
        {
            if (speed == 0.0f || string.IsNullOrEmpty(actName))
            {
                return;
            }
            if (actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_Beaten0])
                || actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_show0])
                || actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_appear0]))
            {
                speed = 1.0f;
            }

            if (fishObj.m_iFishType == 58)
            {
                speed = 1.0f;
            }

            if (fishObj.m_pAnimation != null)
            {
                // The speed is stored even when the Animation has no state of this name, so a
                // later Play can read it from here.
                Get_FishAni(fishObj).speedArr_AllAct[actName] = speed;

                if (null != fishObj.m_pAnimation[actName])
                {
                    fishObj.m_pAnimation[actName].speed = speed;
                }
            }
            else
            {
                // Baked frames cannot advance faster than one per tick, so speed becomes a whole
                // number of ticks per frame. 0.5 gives 2 (25 frames a second), 0.3 gives 3.33
                // truncated to 3, and 2.0 gives 0.5 clamped to 1. Negative speeds also end at 1,
                // which keeps the modulo in UpdateAnim nonzero.
                float interval = 1.0f / speed;
                if (interval < 1.0f)
                {
                    interval = 1.0f;
                }

                BY_FishAnimInfo info = Get_FishAniInfo(fishObj);
                int index = m_dicFishAnimData[fishObj.m_iFishType].animNames.IndexOf(actName);
                // Only the stored per-action interval changes; an action already running keeps its
                // curInteral_CurAct until Play is called again.
                info.interalArr_AllAct[index] = (int)interval;
            }


        }

        /// <summary>
        /// Returns the Animation state's length in seconds, or the baked time entry for the action.
        /// Returns 0 when the fish has no such action or its type has no baked data.
        /// </summary>
        public float GetAnimTime(Teach_FishBase fishObj, string actName)
        {
            if (fishObj.m_pAnimation != null)
            {
                if (null != fishObj.m_pAnimation[actName])
                {
                    return fishObj.m_pAnimation[actName].length;
                }
                return 0.0f;
            }
            else
            {
                int fishType = fishObj.m_iFishType;
                if (!m_dicFishAnimData.ContainsKey(fishType))
                {
                    return 0.0f;
                }
                int index = m_dicFishAnimData[fishType].animNames.IndexOf(actName);
                if (index == -1)
                {
                    return 0.0f;
                }
                return m_dicFishAnimData[fishType].time[index];
            }
        }

        /// <summary>
        /// The record type depends on whether the fish has an Animation component at this moment.
        /// Later calls make the same test, so the component must not change between Register and
        /// Clear.
        /// </summary>
        public void Register(Teach_FishBase fishObj, OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
        {
            if (fishObj.m_pAnimation == null)
            {
                Register_FishAniInfo(fishObj, onPlayed_Delegate_FishAni);
            }
            else
            {
                Register_FishAni(fishObj, onPlayed_Delegate_FishAni);
            }
        }

        /// <summary>
        /// Returns the fish's record to its pool. Clearing an Animation fish also nulls its
        /// m_pAnimation, so later calls on that fish take the baked path.
        /// </summary>
        public void Clear(Teach_FishBase fishObj)
        {
            if (fishObj.m_pAnimation == null)
            {
                Clear_FishAniInfo(fishObj);
            }
            else
            {
                Clear_FishAni(fishObj);
            }
        }

        /// <summary>
        /// Returns an empty string when a baked fish has no record or nothing has been played.
        /// </summary>
        public string GetCurAnimName(Teach_FishBase fishObj)
        {
            if (fishObj.m_pAnimation != null)
            {
                return Get_FishAni(fishObj).curActName;
            }
            else
            {
                BY_FishAnimInfo info = Get_FishAniInfo(fishObj);
                if (info != null)
                {
                    return Get_FishAniInfo(fishObj).curActName;
                }
            }
            return string.Empty;
        }

        public bool GetBStop(Teach_FishBase fishObj)
        {
            if (fishObj.m_pAnimation != null)
            {
                return Get_FishAni(fishObj).isStop;
            }
            return Get_FishAniInfo(fishObj).isStop;
        }


        /// <summary>
        /// 注册 Registers the fish ani info.
        /// </summary>
        /// <param name="fishObj">Fish object.</param>
        /// <param name="onPlayed_Delegate_FishAni">On played _ delegate_ fish ani.</param>
        private void Register_FishAniInfo(Teach_FishBase fishObj, OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
        {
            BY_FishAnimInfo info = null;
            // Reuses the oldest idle record first, otherwise allocates a new one.
            if (arr_FishAniInfo_Idle.Count > 0)
            {
                info = arr_FishAniInfo_Idle[0];
                arr_FishAniInfo_Idle.RemoveAt(0);
            }
            else
            {
                info = new BY_FishAnimInfo();
            }
            info.fishObj = fishObj;
            info.curFrame_CurAct = 0;
            info.curInteral_CurAct = 1;
            info.curActName = string.Empty;
            info.updateCount = 0;

            info.meshFilter = fishObj.m_mesh;
            // A fresh record starts stopped with no action, so UpdateAnim ignores it until Play.
            info.isStop = true;
            info.onPlayed_Delegate_FishAni = onPlayed_Delegate_FishAni;
            info.interalArr_AllAct.Clear();
            // Every action starts at one tick per frame. When the fish type has no baked data, the
            // record is filled but neither linked to the fish nor added to any list, so later
            // lookups for this fish return null.
            if (m_dicFishAnimData.ContainsKey(fishObj.m_iFishType))
            {
                for (int i = 0; i < m_dicFishAnimData[fishObj.m_iFishType].animNames.Count; i++)
                {
                    info.interalArr_AllAct.Add(1);
                }

                fishObj.m_pAnimationInfo = info;

                arr_FishAniInfo.Add(info);
            }


        }

        /// <summary>
        /// 注册 Registers the fish ani.
        /// </summary>
        /// <param name="fishObj">Fish object.</param>
        /// <param name="onPlayed_Delegate_FishAni">On played _ delegate_ fish ani.</param>
        private void Register_FishAni(Teach_FishBase fishObj, OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
        {
            BY_FishAnimation info = null;
            if (arr_FishAni_Idle.Count > 0)
            {
                info = arr_FishAni_Idle[0];
                arr_FishAni_Idle.RemoveAt(0);
            }
            else
            {
                info = new BY_FishAnimation();
            }
            info.fishObj = fishObj;
            // Unlike the baked record this one starts unstopped, but UpdateAnim still skips it
            // while curActName is empty. A reused record keeps its previous fish's speed entries
            // until ChangeSpeed overwrites them.
            info.isStop = false;
            info.curActName = string.Empty;
            info.onPlayed_Delegate_FishAni = onPlayed_Delegate_FishAni;
            arr_FishAni.Add(info);
        }

        /// <summary>
        /// 剪切 Clears the fish ani.
        /// </summary>
        /// <param name="fishObj">Fish object.</param>
        private void Clear_FishAni(Teach_FishBase fishObj)
        {
            for (int i = 0; i < arr_FishAni.Count; i++)
            {
                // Fish are matched by their main and sub ID pair, not by reference, and only the
                // first match is released.
                if (arr_FishAni[i].fishObj.m_iMainID != fishObj.m_iMainID
                   || arr_FishAni[i].fishObj.m_iSubID != fishObj.m_iSubID)
                {
                    continue;
                }

                fishObj.m_pAnimation = null;
                arr_FishAni_Idle.Add(arr_FishAni[i]);
                arr_FishAni.RemoveAt(i);

                break;
            }

        }

        /// <summary>
        /// 剪切 Clears the fish ani info.
        /// </summary>
        /// <param name="fishObj">Fish object.</param>
        private void Clear_FishAniInfo(Teach_FishBase fishObj)
        {
            for (int i = 0; i < arr_FishAniInfo.Count; i++)
            {
                if (arr_FishAniInfo[i].fishObj.m_iMainID != fishObj.m_iMainID
                   || arr_FishAniInfo[i].fishObj.m_iSubID != fishObj.m_iSubID)
                {
                    continue;
                }

                // The fish stops pointing at the record before the record is pooled for another
                // fish.
                fishObj.m_pAnimationInfo = null;
                arr_FishAniInfo_Idle.Add(arr_FishAniInfo[i]);
                arr_FishAniInfo.RemoveAt(i);

                break;
            }

        }

        /// <summary>
        /// 获取 Gets the fish ani info.
        /// </summary>
        /// <returns>The fish ani info.</returns>
        /// <param name="fishObj">Fish object.</param>
        private BY_FishAnimInfo Get_FishAniInfo(Teach_FishBase fishObj)
        {
            // Linear search by main and sub ID; returns null when the fish is not registered.
            BY_FishAnimInfo info = null;
            for (int i = 0; i < arr_FishAniInfo.Count; i++)
            {
                if (arr_FishAniInfo[i].fishObj.m_iMainID != fishObj.m_iMainID
                   || arr_FishAniInfo[i].fishObj.m_iSubID != fishObj.m_iSubID)
                {
                    continue;
                }
                info = arr_FishAniInfo[i];
                break;
            }
            return info;
        }

        private BY_FishAnimation Get_FishAni(Teach_FishBase fishObj)
        {
            // Same ID-pair search over the Animation-component records; returns null when none
            // match.
            BY_FishAnimation info = null;
            for (int i = 0; i < arr_FishAni.Count; i++)
            {
                if (arr_FishAni[i].fishObj.m_iMainID != fishObj.m_iMainID
                   || arr_FishAni[i].fishObj.m_iSubID != fishObj.m_iSubID)
                {
                    continue;
                }
                info = arr_FishAni[i];
                break;
            }
            return info;
        }

        // Update is called once per frame
        void Update()
        {
            //update时间重新计算，防走帧
            long curTime = DateTime.UtcNow.Ticks / 10000;
            // If the clock moved backwards, the code resynchronises and skips this frame rather
            // than work with a negative gap.
            if (m_iLastTime > curTime)
            {
                m_iLastTime = curTime;
                return;
            }
            // The first call only records the start time.
            if (m_iLastTime == 0)
            {
                m_iLastTime = curTime; return;
            }

            // One tick runs per whole 20 ms elapsed, and the remainder carries over. After 55 ms
            // two ticks run, m_iLastTime advances by 40, and 15 ms wait for the next frame. Baked
            // playback speed therefore follows wall time, not frame rate.
            while ((curTime - m_iLastTime) >= m_frameTime)
            {
                m_iLastTime += m_frameTime;
                UpdateAnim();
            }
        }


        private void UpdateAnim()
        {
            //--------------------------------------------
            //------------------当前动作------------------
            //--------------------------------------------
            BY_FishAnimInfo info = null; ;
            for (int i = 0; i < arr_FishAniInfo.Count; i++)
            {
                info = arr_FishAniInfo[i];
                if (string.IsNullOrEmpty(info.curActName))
                {
                    continue;
                }
                if (info.isStop)
                {
                    continue;
                }

                // updateCount counts ticks since Play. A frame step happens only on multiples of
                // the interval, e.g. every second tick at interval 2.
                info.updateCount++;

                if (info.updateCount % info.curInteral_CurAct != 0)
                {
                    continue;
                }

                info.curFrame_CurAct++;


                BY_FishAnimData theFishAnim = m_dicFishAnimData[info.fishObj.m_iFishType];
                // With an action index outside the baked frame lists, the record keeps counting
                // ticks but draws nothing.
                if (info.curActNameIndex >= theFishAnim.verties.Count || info.curActNameIndex < 0)
                {
                    continue;
                }

                // The action overruns when the frame passes the last stored frame; with 10 frames
                // that is frame 10. Looping actions wrap to 0. Others stop, raise Do_ShowActEnd
                // and the callback, and skip drawing; isStop keeps the report from repeating.
                bool bOver = (info.curFrame_CurAct > theFishAnim.verties[info.curActNameIndex].Count - 1);

                //检查是否动作结束的时间到了
                if (bOver
                    && theFishAnim.wrapModes[info.curActNameIndex] == UnityEngine.WrapMode.Loop)
                {
                    info.curFrame_CurAct = 0;
                }
                else if (bOver
                    && theFishAnim.wrapModes[info.curActNameIndex] != UnityEngine.WrapMode.Loop)
                {
                    info.isStop = true;
                    info.fishObj.Do_ShowActEnd();
                    if (info.onPlayed_Delegate_FishAni != null)
                    {
                        info.onPlayed_Delegate_FishAni(info.curActName);
                    }

                    continue;
                }



                if (theFishAnim.verties != null
                    && theFishAnim.verties[info.curActNameIndex] != null)
                {
                    if (info.meshFilter != null
                        && info.meshFilter.mesh != null)
                    {
                        try
                        {
                            // Copies the current frame's whole vertex array into the mesh. If the
                            // assignment throws, this frame's normals are skipped too.
                            info.meshFilter.mesh.vertices = theFishAnim.verties[info.curActNameIndex][info.curFrame_CurAct];
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (theFishAnim.normals != null)
                        {
                            // Normals are optional in the data and use the same action and frame
                            // index as the vertices.
                            info.meshFilter.mesh.normals = theFishAnim.normals[info.curActNameIndex][info.curFrame_CurAct];
                        }
                    }
                }
            }


            //--------------------------------------------
            //-----------编辑器里做好的动画-------------
            //--------------------------------------------
            BY_FishAnimation fishAni;
            // Unity plays these fish itself, so this pass only detects when a non-looping current
            // action has stopped playing and reports its end once. Looping actions never report.
            for (int i = 0; i < arr_FishAni.Count; i++)
            {
                fishAni = arr_FishAni[i];
                if (fishAni.curActName == string.Empty)
                {
                    continue;
                }
                if (fishAni.isStop)
                {
                    continue;
                }
                if (fishAni.fishObj.m_pAnimation[fishAni.curActName].wrapMode != UnityEngine.WrapMode.Loop
                && !fishAni.fishObj.m_pAnimation.IsPlaying(fishAni.curActName))
                {
                    fishAni.isStop = true;
                    fishAni.fishObj.Do_ShowActEnd();
                    if (fishAni.onPlayed_Delegate_FishAni != null)
                    {
                        fishAni.onPlayed_Delegate_FishAni(fishAni.curActName);
                    }
                }
            }
        }

        /// <summary>
        /// True if either source has the action: a state on the fish's Animation, or the name in
        /// its type's baked data. Both are checked whichever path the fish uses.
        /// </summary>
        public bool IsHaveAnimationAct(Teach_FishBase fishObj, string animName)
        {
            bool isHave = true;
            if (fishObj.m_pAnimation == null || null == fishObj.m_pAnimation[animName])
            {
                isHave = false;
            }

            if (!isHave)
            {
                isHave = true;
                if (!m_dicFishAnimData.ContainsKey(fishObj.m_iFishType) || !m_dicFishAnimData[fishObj.m_iFishType].animNames.Contains(animName))
                {
                    isHave = false;
                }
            }

            return isHave;
        }

        /// <summary>
        /// Finds a baked record by comparing the fish body with == instead of by ID; returns null
        /// when none match. Animation-component fish are not searched.
        /// </summary>
        public BY_FishAnimInfo GetFishAnimInfo_ByFishBody(UnityEngine.GameObject go_Fish)
        {
            BY_FishAnimInfo info = null;
            for (int i = 0; i < arr_FishAniInfo.Count; i++)
            {
                if (arr_FishAniInfo[i].fishObj.m_pFishBodyInfo == go_Fish)
                {
                    info = arr_FishAniInfo[i];
                    break;
                }
            }
            return info;
        }
    }

    /// <summary>
    /// Playback state for one fish driven by baked vertex frames, pooled and reused by the manager.
    /// </summary>
    public class BY_FishAnimInfo
    {
        public Teach_FishBase fishObj;

        /// <summary>
        /// Ticks elapsed since Play, tested against curInteral_CurAct by modulo.
        /// </summary>
        public int updateCount;

        public string curActName = string.Empty;
        /// <summary>
        /// Ticks per frame of the current action, copied from interalArr_AllAct when Play starts
        /// it; at least 1.
        /// </summary>
        public int curInteral_CurAct = 1;
        public int curActNameIndex = 0;
        public int curFrame_CurAct = 0;
        /// <summary>
        /// Ticks per frame for each baked action, in animNames order. Filled with 1 at registration
        /// and changed by ChangeSpeed.
        /// </summary>
        public List<int> interalArr_AllAct = new List<int>();

        public bool isStop;
        public UnityEngine.MeshFilter meshFilter;
        public Teach_FishAnimManage.OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni;
    }

    /// <summary>
    /// State for a fish played through its Animation component. Unity owns the frames, so only the
    /// current action, the stop flag and per-action speeds are kept.
    /// </summary>
    public class BY_FishAnimation
    {
        public Teach_FishBase fishObj;
        public bool isStop;
        public string curActName = string.Empty;
        public Teach_FishAnimManage.OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni;
        /// <summary>
        /// Speed per action name, written by ChangeSpeed and read by Play.
        /// </summary>
        public Dictionary<string, float> speedArr_AllAct = new Dictionary<string, float>();
    }
}
