/*
 * Keeps track of the timed special states the server reports for each fish, such as stop,
 * speed-up, slow-down and freeze, and turns them into speed and pause answers for the fish code.
 * AddFishSpeStatus decodes a notice and files it under a LogicFishInfo keyed by the main and sub
 * ID pair. Update counts each state down, and the Remove methods drop states on notice or when
 * fish leave. Each added or removed state is announced with an inside message under the global
 * m_strFishChildKey. Whenever states can disappear, IsHideBingDongBg checks for any remaining
 * freeze and, if none is left, reverses and hides the shared freeze background that
 * AddFishSpeStatus builds lazily.
 */
using PokerCommon.Util;
using Sdk;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYus.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Instances keep their own fish lists but share the static freeze-background fields, so a
    /// freeze shown by one instance is visible to every other.
    /// </summary>
    public class BY_GameFishData
    {
        /// <summary>
        /// Holds at most one entry per (iMainID, iSubID) pair, because entries are created only in
        /// AddFishSpeStatus when no entry for that pair exists; every lookup is a linear scan of
        /// this list.
        /// </summary>
        private List<LogicFishInfo> m_lisLogicFishs = new List<LogicFishInfo>();

        /// <summary>
        /// Filled lazily in AddFishSpeStatus and Update; the Remove methods fetch their own local
        /// copy instead, so this field may still be null until one of those two has run.
        /// </summary>
        private BY_GameGlobalParam globalParam;

        //冰冻背景显示管理
        public static GameObject go_BingDongBg = null;
        private const string path_BingDongBg = "Game/bg/prefab/eff_BG_bingdong";
        /// <summary>
        /// Its speed also records which way the freeze animation runs: 1 while appearing and -1
        /// while reversing out.
        /// </summary>
        public static Animator animator_BingDongBg = null;
        /// <summary>
        /// Set when a freeze is first added and cleared by IsHideBingDongBg once no freeze remains;
        /// while it is true, later freeze additions leave the background alone.
        /// </summary>
        public static bool isShowBingDongBg = false;

        private const string TAG = "BY_GameFishData ";

        /// <summary>
        /// Both message names carry the payload {mainID, subID, status} and are sent under
        /// m_strFishChildKey.
        /// </summary>
        public const string ADD_FISH_SPE_STATUS = "addFishSpeStatus";

        public const string REMOVE_FISH_SPE_STATUS = "removeFishSpeStatus";


        public BY_GameFishData()
        {
            
        }

        /// <summary>
        /// A status type that is new for the fish is stored and announced; a repeat of a type the
        /// fish already has only refreshes the stored remaining time and sends nothing.
        /// </summary>
        public void AddFishSpeStatus(FishStatusAppearNoticeDef fishStatus)
        {
            if (globalParam == null)
            {
                globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            }
           
            LogicFishSpeStatusInfo logicFishSpeStatus = ResolveLogicStatus(fishStatus);

            // Defense, electric and violent states are dropped here and never stored, so they
            // never affect GetSpeed, GetPause or the messages.
            if (logicFishSpeStatus.speStatus == BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS ||
                logicFishSpeStatus.speStatus == BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS ||
                logicFishSpeStatus.speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
                return;

            bool finded = false;
            bool add = false;
            // Matching uses both IDs; since each pair has one entry, the first match is the only
            // one.
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == logicFishSpeStatus.iMainID
                    && m_lisLogicFishs[i].iSubID == logicFishSpeStatus.iSubID)
                {
                    add = m_lisLogicFishs[i].Add(logicFishSpeStatus);
                    finded = true;
                    break;
                }
            }

            // First state for this fish: a new entry is created, so for a new entry add is always
            // true.
            if (!finded) //结构体记录为空
            {
                LogicFishInfo logicFish = new LogicFishInfo();
                logicFish.iMainID = logicFishSpeStatus.iMainID;
                logicFish.iSubID = logicFishSpeStatus.iSubID;
                add = logicFish.Add(logicFishSpeStatus);
                m_lisLogicFishs.Add(logicFish);
            }

            // add is false when the fish already had this status type, and then both the freeze
            // background and the message are skipped.
            if (add)
            {
                //冰冻鱼相关
                if (GameSet.isUseBingDongBg && null != logicFishSpeStatus && logicFishSpeStatus.speStatus == BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS && !isShowBingDongBg)
                {
                    ///显示背景 停止取消动画
                    SdkHelper.self.CancelInvoke("Invoke_HideBingDongBg");
                    // The pending delayed hide is cancelled just above, so a freeze that arrives
                    // during the 0.7 second reverse animation keeps the background up.
                    isShowBingDongBg = true;
                    // The background object is built once and reused; later freezes only
                    // reactivate it and, if needed, restart its animation.
                    if (null == go_BingDongBg)
                    {
                        go_BingDongBg = BY_GameContain.Instance().GetGameObject(path_BingDongBg);
                        animator_BingDongBg = go_BingDongBg.GetComponent<Animator>();
                        Vector3 localPos = go_BingDongBg.transform.localPosition;
                        // Reparented under the support container, moved to the Effect layer and
                        // then placed at a fixed local position.
                        go_BingDongBg.transform.parent = BY_GameContain.m_instance.m_supportContain.m_supportContain.transform;
                        BY_GameObjectUtil.SetLayer(go_BingDongBg.transform, "Effect");
                        go_BingDongBg.transform.localPosition = Sdk.Tools.GetVector3(0.03f, -100.000f, 0.38f);
                        // Stretches the width by screen width over 1200, with a floor of 1.66: for
                        // a local x scale of 1, w_Screen 1920 gives 1.6, which is raised to 1.66,
                        // while w_Screen 2400 gives 2.0.
                        float wScale = BY_GlobalData.w_Screen / 1200f;
                        Vector3 scale = go_BingDongBg.transform.localScale;
                        scale.x *= wScale;
                        if (scale.x < 1.66f)
                        {
                            scale.x = 1.66f;
                        }
                        go_BingDongBg.transform.localScale = scale;
                        go_BingDongBg.SetActive(true);
                    }
                    else
                    {
                        go_BingDongBg.SetActive(true);
                        // Speed -1 means the hide animation was playing backward, so
                        // eff_bingdong_1 is reset to normalized time 0 and played forward again;
                        // at speed 1 nothing is replayed.
                        if (null != animator_BingDongBg && animator_BingDongBg.speed == -1)
                        {
                            animator_BingDongBg.Play("eff_bingdong_1", 0, 0);
                            animator_BingDongBg.speed = 1;
                            animator_BingDongBg.Play("eff_bingdong_1");
                        }
                    }
                }

                // Reads the lazily filled globalParam field set at the top of this method.
                InsideMsgUtil.SendInsideMsg(ADD_FISH_SPE_STATUS, new object[] { logicFishSpeStatus.iMainID, logicFishSpeStatus.iSubID, logicFishSpeStatus.speStatus }, globalParam.m_strFishChildKey);
            }
        }

        /// <summary>
        /// Removes one status type from one fish. Only the first match is removed, which is all of
        /// them because LogicFishInfo.Add keeps one per type. The fish's entry stays in the list
        /// even when its state list becomes empty. If the fish or the state is not found, nothing
        /// is sent and the freeze background is not checked.
        /// </summary>
        public void RemoveFishSpeStatus(FishStatusDisappearNoticeDef disappearNotice)
        {
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;

            int iMainID = (int)disappearNotice.iMainID;
            int iSubID = disappearNotice.cSubID;
            // The notice byte is cast straight to the enum, so it has to follow FishSpeStatus
            // numbering.
            BY_GameGlobalParam.FishSpeStatus removeFishSpeStatus = (BY_GameGlobalParam.FishSpeStatus)disappearNotice.cRemoveFishSpeStatus;

            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                    {
                        if (m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == removeFishSpeStatus)
                        {
                            m_lisLogicFishs[i].m_lisLogicFishStatus.RemoveAt(j);
                            InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { iMainID, iSubID, removeFishSpeStatus }, globalParam.m_strFishChildKey);
                            IsHideBingDongBg();
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// For each state of the fish a remove message is sent, and then the whole entry is
        /// deleted. The freeze background is checked again only if the fish had an entry.
        /// </summary>
        public void RemoveFishAllSpeStatus(int iMainID, int iSubID)
        {
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            bool hasFinded = false;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                    {
                        LogicFishSpeStatusInfo logicFishSpeStatusInfo = m_lisLogicFishs[i].m_lisLogicFishStatus[j];
                        InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { logicFishSpeStatusInfo.iMainID, logicFishSpeStatusInfo.iSubID, logicFishSpeStatusInfo.speStatus }, globalParam.m_strFishChildKey);
                    }
                    // Removing inside the loop is harmless because the loop breaks right after.
                    m_lisLogicFishs.RemoveAt(i);
                    hasFinded = true;
                    break;
                }
            }
            if (hasFinded)
            {
                IsHideBingDongBg();
            }
        }

        /// <summary>
        /// Every recorded state is announced as removed before the list is cleared; the background
        /// check that follows then finds no freeze and starts the hide.
        /// </summary>
        public void RemoveAllFish()
        {
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                {
                    LogicFishSpeStatusInfo logicFishSpeStatusInfo = m_lisLogicFishs[i].m_lisLogicFishStatus[j];
                    InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { logicFishSpeStatusInfo.iMainID, logicFishSpeStatusInfo.iSubID, logicFishSpeStatusInfo.speStatus }, globalParam.m_strFishChildKey);
                }
            }
            m_lisLogicFishs.Clear();
            IsHideBingDongBg();
        }

        /// <summary>
        /// Decrements each state once per call, so iContinueTime counts Update calls; a state
        /// reaching zero is announced and deleted. Show_Fish_STATUS is skipped, so it never expires
        /// here and leaves only through the Remove methods.
        /// </summary>
        public void Update()
        {
            if (globalParam == null)
            {
                globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            }

            bool hasRemove = false;
            for (int i = 0; i < m_lisLogicFishs.Count;i++ )
            {
                LogicFishInfo logicFish = m_lisLogicFishs[i];
                for (int j = 0; j < logicFish.m_lisLogicFishStatus.Count;j++ )
                {
                    LogicFishSpeStatusInfo logicFishStatus = logicFish.m_lisLogicFishStatus[j];
                    if (logicFishStatus.speStatus == BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS)
                    {
                        continue;
                    }
                    logicFishStatus.iContinueTime--;
                    if (logicFishStatus.iContinueTime <= 0)
                    {
                        InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { logicFishStatus.iMainID, logicFishStatus.iSubID, logicFishStatus.speStatus }, globalParam.m_strFishChildKey);
                        logicFish.m_lisLogicFishStatus.RemoveAt(j);
                        // Steps back so the element shifted into slot j by RemoveAt is not
                        // skipped.
                        j--;
                        hasRemove = true;
                    }
                }
            }
            // The freeze background is checked again only when something expired during this call.
            if (hasRemove)
            {
                IsHideBingDongBg();
            }
        }

        /// <summary>
        /// An unknown fish leaves the list null, which CompeteSpeed turns into 1.0.
        /// </summary>
        public float GetSpeed(int iMainID, int iSubID)
        {
            List<LogicFishSpeStatusInfo> logicFishSpeStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    logicFishSpeStatus = m_lisLogicFishs[i].m_lisLogicFishStatus;
                    break;
                }
            }
            return CompeteSpeed(logicFishSpeStatus);
        }

        /// <summary>
        /// Gives a speed factor for every sub ID under one main ID; Dictionary.Add cannot meet a
        /// repeated sub ID here because each pair has a single entry.
        /// </summary>
        public Dictionary<int, float> GetSpeed(int iMainID)
        {
            Dictionary<int, float> dicOut = new Dictionary<int, float>();

            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    dicOut.Add(m_lisLogicFishs[i].iSubID, CompeteSpeed(m_lisLogicFishs[i].m_lisLogicFishStatus));
                }
            }

            return dicOut;
        }

        /// <summary>
        /// True if any of the fish's states has bStop set; unknown fish are not paused.
        /// </summary>
        public bool GetPause(int iMainID, int iSubID)
        {
            List<LogicFishSpeStatusInfo> logicFishSpeStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    logicFishSpeStatus = m_lisLogicFishs[i].m_lisLogicFishStatus;
                    break;
                }
            }
            return CompetePause(logicFishSpeStatus);
        }

        public Dictionary<int, bool> GetPause(int iMainID)
        {
            Dictionary<int, bool> dicOut = new Dictionary<int, bool>();

            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    dicOut.Add(m_lisLogicFishs[i].iSubID, CompetePause(m_lisLogicFishs[i].m_lisLogicFishStatus));
                }
            }

            return dicOut;
        }

        /// <summary>
        /// cContinuedTime uses bit 7 as a flag and bits 0-6 as a count: 10 gives 10*20 = 200 Update
        /// calls, and 0x85 gives 5*60*20 = 6000. iExtraData uses bit 25 and up for the status, bit
        /// 24 for bStop, bits 21-23 for the slow count, bits 18-20 for the fast count and bit 17
        /// for bullet immunity.
        /// </summary>
        private LogicFishSpeStatusInfo ResolveLogicStatus(FishStatusAppearNoticeDef fishStatus)
        {
            LogicFishSpeStatusInfo logicFishSpeStatus = new LogicFishSpeStatusInfo();
            logicFishSpeStatus.iMainID = (int)fishStatus.iMainID;
            logicFishSpeStatus.iSubID = fishStatus.cSubID;

            int timeFlag = fishStatus.cContinuedTime >> 7;
            if (timeFlag == 0)
            {
                logicFishSpeStatus.iContinueTime = (fishStatus.cContinuedTime & 0x7F) * 20;
            }
            else
            {
                logicFishSpeStatus.iContinueTime = (fishStatus.cContinuedTime & 0x7F) * 60 * 20;
            }

            // Example: iExtraData = (5 << 25) | (1 << 24) | (2 << 21) decodes to
            // FREEZE_FISH_STATUS, bStop true, iSlowTimes 2, iFastTimes 0 and bImmuneBullet false.
            logicFishSpeStatus.speStatus = (BY_GameGlobalParam.FishSpeStatus)(fishStatus.iExtraData >> 25);
            if ((fishStatus.iExtraData >> 24 & 0x01) == 1)
            {
                logicFishSpeStatus.bStop = true;
            }
            else
            {
                logicFishSpeStatus.bStop = false;
            }
            logicFishSpeStatus.iSlowTimes = (int)(fishStatus.iExtraData >> 21) & 0x07;
            logicFishSpeStatus.iFastTimes = (int)(fishStatus.iExtraData >> 18) & 0x07;
            if ((fishStatus.iExtraData >> 17 & 0x01) == 1)
            {
                logicFishSpeStatus.bImmuneBullet = true;
            }
            else
            {
                logicFishSpeStatus.bImmuneBullet = false;
            }
            return logicFishSpeStatus;
        }

        /// <summary>
        /// Adds up the fast and slow counts of all states and turns the net count into a factor:
        /// net +2 gives 3.0, net -2 gives 1/3, and net 0, an empty list or null gives 1.0.
        /// </summary>
        private float CompeteSpeed(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (null == logicFishSpeStatus)
                return 1.0f;
            int fastSuccTimes = 0;
            int slowSuccTimes = 0;

            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                fastSuccTimes += logicFishSpeStatus[i].iFastTimes;
                slowSuccTimes += logicFishSpeStatus[i].iSlowTimes;
            }
            int result = fastSuccTimes - slowSuccTimes;
            if (result > 0)
            {
                return (1 + result);
            }
            else if (result < 0)
            {
                return (1f / ((0 - result) + 1));
            }
            return 1.0f;
        }

        private bool CompetePause(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (null == logicFishSpeStatus)
                return false;
            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                if (logicFishSpeStatus[i].bStop == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the fish object by its m_iMainID and m_iSubID and looks for the given state
        /// among its records.
        /// </summary>
        public bool FishIsHaveSpeState(BY_FishBase fish, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == fish.m_iMainID && m_lisLogicFishs[i].iSubID == fish.m_iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                    {
                        if (m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == speStatus)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if any recorded fish holds the state; IsHideBingDongBg uses it to detect a
        /// remaining freeze.
        /// </summary>
        public bool IsHaveFishSpeState(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                {
                    if (m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == speStatus)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called after states are removed. When the setting is on and no fish is frozen, it plays
        /// eff_bingdong_1 backward from its end and schedules the delayed hide after 0.7 seconds,
        /// which AddFishSpeStatus cancels if a freeze returns first. isShowBingDongBg is cleared
        /// even if the object was never built.
        /// </summary>
        private void IsHideBingDongBg()
        {
            if (!GameSet.isUseBingDongBg)
            {
                return;
            }
            bool isHasFreeze = IsHaveFishSpeState(BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS);
            if (!isHasFreeze)
            {
                if (null != go_BingDongBg)
                {
                    // The animation is reversed only while it runs forward; if it is already
                    // reversing it is left as is, but the delayed hide below is still scheduled
                    // again.
                    if (null != animator_BingDongBg && animator_BingDongBg.speed == 1)
                    {
                        animator_BingDongBg.Play("eff_bingdong_1", 0, 1);
                        animator_BingDongBg.speed = -1;
                        animator_BingDongBg.Play("eff_bingdong_1");
                    }
                    SdkHelper.self.Invoke("Invoke_HideBingDongBg", 0.7f);
                }
                isShowBingDongBg = false;
            }
        }

        /// <summary>
        /// Searches BY_FishContain's live fish list by both IDs and returns null when nothing
        /// matches.
        /// </summary>
        private BY_FishBase GetFishObj(int mainId,int subId)
        {
            List<BY_FishBase> lisFishs = BY_FishContain.m_instance.m_lisFishs;
            for (int i = 0; i < lisFishs.Count; i++)
            {
                if (lisFishs[i].m_iMainID == mainId && lisFishs[i].m_iSubID == subId)
                {
                    return lisFishs[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Holds one fish's IDs and its active states, at most one per FishSpeStatus value.
    /// </summary>
    public class LogicFishInfo
    {
        public int iMainID;
        public int iSubID;
        public List<LogicFishSpeStatusInfo> m_lisLogicFishStatus = new List<LogicFishSpeStatusInfo>();

        public LogicFishInfo() { }


        /// <summary>
        /// Returns true only for a status type new to this fish. For a repeat, only iContinueTime
        /// is replaced; the stored stop, fast, slow and immunity values stay as first received.
        /// </summary>
        public bool Add(LogicFishSpeStatusInfo logicFishStatus)
        {
            for (int j = 0; j < m_lisLogicFishStatus.Count; j++)
            {
                if (logicFishStatus.speStatus == m_lisLogicFishStatus[j].speStatus)
                {
                    m_lisLogicFishStatus[j].iContinueTime = logicFishStatus.iContinueTime;
                    return false;
                }
            }
            m_lisLogicFishStatus.Add(logicFishStatus);
            return true;
        }
    }

    /// <summary>
    /// One decoded state as built by ResolveLogicStatus: iContinueTime is the remaining number of
    /// Update calls, and iFastTimes and iSlowTimes each run 0-7 from three-bit fields.
    /// </summary>
    public class LogicFishSpeStatusInfo
    {
        public BY_GameGlobalParam.FishSpeStatus speStatus;
        public int iMainID;
        public int iSubID;
        public int iContinueTime;
        public bool bStop;
        public int iFastTimes;
        public int iSlowTimes;
        public bool bImmuneBullet;

        public LogicFishSpeStatusInfo()
        {

        }

    }
}
