/*
 * Drives a dropped gold prize from setup to payout. SetDropPropInfo resets the reused object,
 * sizes the coin count and type, and may announce the value. Update waits a short random delay and
 * calls GeneralTotalGold once to queue coin positions. It then creates one queued coin every
 * m_iDelayCount frames and hands each coin to ChangeGold when its frame counter reaches the jump
 * time. The flight callback hides the coin, and when all coins have arrived it sends a
 * reach-target message and Destroy returns the coins to the pool. m_goldObj, m_goldObjKey and
 * m_iCurJumFrame are parallel lists read by the same index.
 */
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System;
using PokerCommon;
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DG.Tweening;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Queue entries are recycled through m_readyCreateGoldIdle rather than reallocated for each
    /// coin.
    /// </summary>
    public class BY_Gold : BY_PropBase, IMyTweenCallBack
    {
        private const string TAG = "BY_Gold ";
        public const string GOLD_READY_APPEAR = "goldNumAppear";
        public const string GOLD_REACH_TARGET = "goldReachTarget";
        public const string MISS_READY_APPEAR = "missReadyAppear";
        protected int m_iReadyMaxTime = 10; //准备到期前总时间，以帧为单位
        /// <summary>
        /// Ready delay in frames for this drop; Update lays out coins on the frame m_iReadyCurTime
        /// equals it.
        /// </summary>
        protected int m_iThisTimeReadyMaxTime;//本次准备到期总时间
        /// <summary>
        /// Frames a regular coin waits before flying; burst coins are compared against an offset
        /// from it instead.
        /// </summary>
        protected int m_iGlodJumpMaxTime = 15;
        protected int m_iGoldType;//1写代表银，2金，3紫 5红
        protected int m_iGoldNum;
        protected int m_iGoldVal;
        protected int m_iBetValue;

        protected int m_iReadyCurTime;
        protected int m_iCurGoldJumpFinalNum;
        protected int m_iCurArrivedGold;
        protected int m_iCount;
        protected int m_iExtraData;
        protected int iPos;

        protected List<int> m_iCurJumFrame = new List<int>();
        protected List<GameObject> m_goldObj = new List<GameObject>();
        /// <summary>
        /// Pool key for each pooled coin at the same index as m_goldObj; Destroy needs it to return
        /// the object.
        /// </summary>
        protected List<string> m_goldObjKey = new List<string>();
        public Queue m_readyCreateGold = new Queue();
        public Queue m_readyCreateGoldIdle = new Queue();

        /// <summary>
        /// Frames between two coin creations; 1 creates one coin per frame.
        /// </summary>
        protected int m_iDelayCount = 1;
        private Vector3 m_iGoldNumV = Vector3.zero;

        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_vAimPos += new Vector3(0, 10f, 0);
            iPos = generalInfo.iPos;
            m_iGoldVal = generalInfo.iPropNum;
            m_iCurArrivedGold = 0;
            m_iCurGoldJumpFinalNum = 0;
            m_iReadyCurTime = 0;
            m_iGoldType = 0;
            m_iGoldNum = 0;
            m_iBetValue = generalInfo.iBetValue;
            m_iReadyMaxTime = 5;
            // Unity's integer Random.Range excludes the upper bound, so with the base of 5 the
            // delay is 5 to 9 frames.
            m_iThisTimeReadyMaxTime = m_iReadyMaxTime + UnityEngine.Random.Range(0, 5);
            m_iCount = 0;
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY;
            m_iDropPropStatus = BY_PropBase.PROP_STATUS.PROP_NORMAL;
            m_goldObj.Clear();
            m_goldObjKey.Clear();
            m_iCurJumFrame.Clear();

            // Entries still queued from an earlier use of this object go back to the idle queue
            // for reuse.
            while (m_readyCreateGold.Count != 0)
            {
                m_readyCreateGoldIdle.Enqueue(m_readyCreateGold.Dequeue());
            }

            BY_GameGlobalParam by_params = GDUtil.globalParams as BY_GameGlobalParam;

            // Coin count is a quarter of the value, plus one unless it is zero or a multiple of
            // 20, then capped at 10 and raised to at least 1. For 30 this gives 7, then 8; for 80
            // it gives 20, unchanged, then capped to 10; for 2 it gives 0, raised to 1.
            m_iGoldNum = m_iGoldVal / 4;
            if (m_iGoldNum != 0 && m_iGoldNum % 20 != 0)
            {
                m_iGoldNum++;
            }
            if (m_iGoldNum > 10)
            {
                m_iGoldNum = 10;
            }
            if (m_iGoldNum <= 0)
            {
                m_iGoldNum = 1;
            }

            // A zero value always shows three coins.
            if (m_iGoldVal == 0)
            {
                m_iGoldNum = 3;
                m_iGoldType = 3;
            }
            else if (m_iGoldVal <= 80)
            {
                if (generalInfo.iPos == GDUtil.myPlay.m_iTableNumExtra)
                {
                    m_iGoldType = 3;
                }
                else
                {
                    m_iGoldType = 2;
                }
            }
            else
            {
                m_iGoldType = 3;
            }



            // Both branches assign, so m_bSelf decides the type kept here, 3 when true and 2 when
            // false; only the lock-bet check below can change it again.
            if (m_bSelf)
            {
                m_iGoldType = 3;
            }
            else
            {
                m_iGoldType = 2;
            }
            m_iExtraData = 0;
            m_iGlodJumpMaxTime = 15;
            m_iDelayCount = 1;
            // Lock-bet drops take their extra data, jump time and creation spacing from the
            // lock-bet panel.
            if (generalInfo.m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
            {
                m_iGoldType = 3;
                m_iExtraData = generalInfo.m_iExtraData;
                m_iGlodJumpMaxTime = BY_UIMediator.CreateInstance().m_lockBetPanel.m_iGlodJumpMaxTime;
                m_iDelayCount = BY_UIMediator.CreateInstance().m_lockBetPanel.m_iDelayCount;
            }
            // For a red packet fish, the tax percent is removed with integer math before the value
            // is announced; 1000 at 5 percent becomes 950. The message carries the taxed value and
            // the untaxed one from the drop info.
            if (generalInfo.m_bDisplayGoldNum)
            {
                if (BY_GameGlobalParam.IsRedPacketFish(generalInfo.iFishType))
                {
                    //这个地方开始扣除
                    m_iGoldVal -= (m_iGoldVal * BY_FishProfiles.GetRedFishTaxPercentNum(BY_FishProfiles.GetFishGoldNumWithoutTax(generalInfo.iFishType)) / 100);
                }

                InsideMsgUtil.SendInsideMsg(BY_Gold.GOLD_READY_APPEAR, new object[] { m_iGoldVal, m_iBetValue, m_vAppearPos, m_iPos, generalInfo.m_iGlodNumWithoutTax, generalInfo.iFishType }, by_params.m_strFishChildKey);
            }
            else
            {
                // Without a displayed value the delay is skipped: one below the limit means the
                // first Update's increment reaches it, so coins are laid out at once.
                m_iReadyCurTime = m_iThisTimeReadyMaxTime - 1;
            }


        }

        /// <summary>
        /// Takes a pooled coin, gold_&lt;type&gt;_1 or the lock-bet coin, and appends it to the
        /// three parallel lists with a frame counter of 0. The static m_orginScale is taken once
        /// from the first coin's x scale. Lock-bet coins keep their pooled position.
        /// </summary>
        protected virtual void AddGold(int iGoldType, GameObject parent, Vector3 pos, float time)
        {
            string goldRes = "Game/gold/prefab/gold_" + iGoldType + "_1";
            if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
            {
                goldRes = "Game/gold/prefab/gold_3_lockbet";
            }
            GameObject a_goldObj = BY_GameContain.Instance().GetGameObject(goldRes);
            if (m_orginScale == Vector3.zero)
            {
                m_orginScale = Vector3.one * a_goldObj.transform.localScale.x;
            }
            a_goldObj.transform.parent = parent.transform;
            if (m_iExtraData != BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
            {
                m_iGoldNumV = Vector3.zero;
                m_iGoldNumV.z = 30;
                a_goldObj.transform.localPosition = pos + m_iGoldNumV;
            }
            a_goldObj.transform.localScale = Vector3.one;
            a_goldObj.SetActive(true);
            m_goldObj.Add(a_goldObj);
            m_goldObjKey.Add(goldRes);
            m_iCurJumFrame.Add(0);
        }

        /// <summary>
        /// Strips leftover iTween components and returns each coin to the pool under the key at the
        /// same index; a subclass whose coins have no key must empty m_goldObj before this runs.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            for (int i = 0; i < m_goldObj.Count; i++)
            {
                iTween[] components = m_goldObj[i].GetComponents<iTween>();
                for (int j = 0; j < components.Length; j++)
                {
                    GameObject.Destroy(components[j]);
                }

                BY_GameContain.Instance().ReturnGameObject(m_goldObjKey[i], m_goldObj[i], true);
            }
            m_goldObj.Clear();
            m_goldObjKey.Clear();
        }

        public override void Update()
        {
            base.Update();
            m_iReadyCurTime++;
            m_iCount++;
            if (m_iReadyCurTime < m_iThisTimeReadyMaxTime)
            {
                return;
            }
            if (m_iDropPropStatus != PROP_STATUS.PROP_NORMAL)
            {
                return;
            }
            // The ready counter keeps growing past the limit, so this equality holds on exactly
            // one frame and the layout runs once.
            if (m_iReadyCurTime == m_iThisTimeReadyMaxTime)
            {
                //到时间的时候开始创建
                GeneralTotalGold();
            }
            // With m_iDelayCount 3, a coin is created only on frames where m_iCount is a multiple
            // of 3; the used entry returns to the idle queue.
            if (m_readyCreateGold.Count > 0 && m_iCount % m_iDelayCount == 0)
            {
                ReadyCreateGoldInfo readyCreateGoldInfo = m_readyCreateGold.Dequeue() as ReadyCreateGoldInfo;
                AddGold(readyCreateGoldInfo.iGoldType, readyCreateGoldInfo.parent, readyCreateGoldInfo.pos, readyCreateGoldInfo.time);
                m_readyCreateGoldIdle.Enqueue(readyCreateGoldInfo);
            }
            List<GameObject> goldObj_baochu_temp = new List<GameObject>();
            for (int i = 0; i < m_iCurJumFrame.Count; i++)
            {
                m_iCurJumFrame[i]++;
                // Burst coins are gathered on the frame their counter hits the threshold instead
                // of flying one by one: 15 frames before the jump time for lock-bet drops, 4
                // before it otherwise. A fountain with 20 coins has a jump time of 20, so all of
                // them gather on frame 16.
                if (m_goldObj[i].name.StartsWith("baochu_gold_"))
                {
                    if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
                    {
                        if (m_iCurJumFrame[i] == m_iGlodJumpMaxTime - 15)
                        {
                            goldObj_baochu_temp.Add(m_goldObj[i]);
                        }
                    }
                    else
                    {
                        if (m_iCurJumFrame[i] == m_iGlodJumpMaxTime - 4)
                        {
                            goldObj_baochu_temp.Add(m_goldObj[i]);
                        }
                    }


                }
                else
                {
                    // Regular coins fly when their counter reaches the jump time and are counted
                    // as sent.
                    if (m_iCurJumFrame[i] == m_iGlodJumpMaxTime)
                    {
                        ChangeGold(m_goldObj[i]);
                        m_iCurGoldJumpFinalNum++;
                    }
                }
            }

            //大金币
            int jinbiIdx = 1;
            // Gathered coins are released in random groups of three that share one index, written
            // into the name for ChangeGold to turn into a delay. Seven coins give indexes 1, 1, 1,
            // 2, 2, 2, 3, and the index stops at 300.
            while (goldObj_baochu_temp.Count > 0)
            {
                for (int j = 0; j < 3; j++)
                {
                    //random取结点
                    int idx = UnityEngine.Random.Range(0, goldObj_baochu_temp.Count);
                    GameObject gold = goldObj_baochu_temp[idx];
                    gold.name = "baochu_gold_" + jinbiIdx;
                    ChangeGold(gold);
                    m_iCurGoldJumpFinalNum++;
                    goldObj_baochu_temp.RemoveAt(idx);
                    if (goldObj_baochu_temp.Count <= 0)
                    {
                        break;
                    }
                }
                jinbiIdx++;
                if (jinbiIdx > 300)
                {
                    break;
                }
            }

            // Once every coin has been sent, the status is set to PROP_NORMAL.
            if (m_iCurGoldJumpFinalNum >= m_iCurJumFrame.Count)
            {
                m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
            }
        }


        static Vector3 m_orginScale = Vector3.zero;
        /// <summary>
        /// Queues coin positions around m_vAppearPos, 50 units apart, in up to two rows; lock-bet
        /// drops queue nothing here. The first row takes up to 5 coins: left coins from -half*50 up
        /// to -50, a center coin when the count is odd, then the right side. For 5 coins x is -100,
        /// -50, 0, 50, 100; for 4 it is -100, -50, 0, 50.
        /// </summary>
        protected virtual void GeneralTotalGold()
        {
            if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
            {
                return;
            }
            else
            {
                ReadyCreateGoldInfo goldParam = null;
                int total = m_iGoldNum;
                // bEven is true when the count is even; an even count leaves out
                // the center coin.
                bool bEven = total % 2 == 0;
                if (m_iGoldNum > 5)
                {
                    total = 5;
                    bEven = total % 2 == 0;
                }
                int spacing = 50;
                int half = total / 2;
                m_iGoldNumV = Vector3.zero;
                for (int i = half; i > 0; i--)
                {
                    m_iGoldNumV.x = i * spacing;
                    goldParam = GetReadyCreateGoldInfo();
                    goldParam.Init(m_iGoldType, m_parent, m_vAppearPos - m_iGoldNumV, 2f);
                    m_readyCreateGold.Enqueue(goldParam);
                }
                if (!bEven)
                {
                    goldParam = GetReadyCreateGoldInfo();
                    goldParam.Init(m_iGoldType, m_parent, m_vAppearPos, 2f);
                    m_readyCreateGold.Enqueue(goldParam);
                }
                int begin = bEven ? 0 : 1;
                m_iGoldNumV = Vector3.zero;
                for (int i = begin; i < half + begin; i++)
                {
                    goldParam = GetReadyCreateGoldInfo();
                    m_iGoldNumV.x = i * spacing;
                    goldParam.Init(m_iGoldType, m_parent, m_vAppearPos + m_iGoldNumV, 2f);
                    m_readyCreateGold.Enqueue(goldParam);
                }

                // A second row 50 units lower is added for counts 6 to 10. Because half stays 2
                // from the first row, it queues five coins at x -100 to 100 whatever the
                // remainder, so a count of 6 yields 10 coins.
                if (m_iGoldNum > 5)
                {
                    total = m_iGoldNum - 5;//还剩余下来的
                    bEven = total % 2 == 0;
                    m_iGoldNumV = Vector3.zero;
                    m_iGoldNumV.y = -spacing;//换行显示
                    Vector3 extraY = m_iGoldNumV;
                    m_iGoldNumV = Vector3.zero;
                    for (int i = half; i > 0; i--)
                    {
                        goldParam = GetReadyCreateGoldInfo();
                        m_iGoldNumV.x = i * spacing;
                        goldParam.Init(m_iGoldType, m_parent, m_vAppearPos - m_iGoldNumV + extraY, 2f);
                        m_readyCreateGold.Enqueue(goldParam);
                    }
                    if (!bEven)
                    {
                        goldParam = GetReadyCreateGoldInfo();
                        goldParam.Init(m_iGoldType, m_parent, m_vAppearPos + extraY, 2f);
                        m_readyCreateGold.Enqueue(goldParam);
                    }
                    begin = bEven ? 0 : 1;
                    m_iGoldNumV = Vector3.zero;
                    for (int i = begin; i <= half; i++)
                    {
                        goldParam = GetReadyCreateGoldInfo();
                        m_iGoldNumV.x = i * spacing;
                        goldParam.Init(m_iGoldType, m_parent, m_vAppearPos + m_iGoldNumV + extraY, 2f);
                        m_readyCreateGold.Enqueue(goldParam);
                    }
                }
            }
        }



        /// <summary>
        /// 改变状态
        /// </summary>
        protected virtual void ChangeGold(GameObject gold)
        {
            float speed = 900;
            float time = 0.1f;
            // Burst coins read the number after the last underscore of their name as a group
            // index, giving a time of index*0.1+0.1. Index 3 gives 0.4, or 0.39 for a lock-bet
            // drop, which uses index*0.13.
            if (gold.name.StartsWith("baochu_gold_"))
            {
                speed = 600;
                float dis = Vector3.Distance(m_vAimPos, gold.transform.localPosition);
                float moveTime = dis / speed;
                int idx = gold.name.LastIndexOf("_");
                string value = gold.name.Substring(idx + 1, gold.name.Length - idx - 1);
                idx = int.Parse(value);
                if (iPos == GDUtil.myPlay.m_iTableNumExtra)
                {
                    time = idx * 0.1f + 0.1f;
                    if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData
                        && idx > 0)
                    {
                        time = idx * 0.13f;
                    }
                }
                else
                {
                    time = idx * 0.1f + 0.1f;
                    if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData
                        && idx > 0)
                    {
                        time = idx * 0.13f;
                    }
                }
                BY_GoldFly.UseBy_GoldFly(gold, m_vAimPos, time, 0f, 35f, 1, CallBack_tw);
            }
            else
            {
                // Regular coins always pass a time of 0.1 to the flight.
                float dis = Vector3.Distance(m_vAimPos, gold.transform.localPosition);
                float moveTime = dis / speed;
                if (m_propFlayType == BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY)
                {
                    time = 0.1f;
                }
                else if (m_propFlayType == BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN)
                {
                    time = 0.1f;
                }
                BY_GoldFly.UseBy_GoldFly(gold, m_vAimPos, 0.1f, 0f, 35f, 1, CallBack_tw);
            }



        }

        /// <summary>
        /// 回调直飞的
        /// </summary>
        void CallBack_tw(GameObject gold)
        {
            // Runs as each coin's flight ends and is ignored unless the status is PROP_NORMAL.
            // Once the arrived count reaches the number of coins, it sends GOLD_REACH_TARGET with
            // value, seat, shot id and bet, then calls Destroy.
            if (m_iDropPropStatus != PROP_STATUS.PROP_NORMAL)
            {
                return;
            }
            BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            if (gold != null)
            {
                gold.gameObject.SetActive(false);
            }
            m_iCurArrivedGold++;
            if (m_iCurArrivedGold >= m_goldObj.Count)
            {
                BY_GameGlobalParam by_params = GDUtil.globalParams as BY_GameGlobalParam;
                InsideMsgUtil.SendInsideMsg(BY_Gold.GOLD_REACH_TARGET, new object[] { m_iGoldVal, m_iPos, m_iShotId, m_iBetValue }, by_params.m_strFishChildKey);
                Destroy();
            }
        }

        /// <summary>
        /// 向飞机位置冲刺的回掉
        /// </summary>
        public void DoTweenCallBack(System.Collections.Hashtable hashParam)
        {
            // Same arrival handling as CallBack_tw for tweens that report through a hashtable,
            // with the coin under its gameobject key.
            if (m_iDropPropStatus != PROP_STATUS.PROP_NORMAL)
            {
                return;
            }
            BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            if (null != hashParam && hashParam.Contains("gameobject"))
            {
                (hashParam["gameobject"] as GameObject).SetActive(false);
            }
            m_iCurArrivedGold++;
            if (m_iCurArrivedGold >= m_goldObj.Count)
            {
                BY_GameGlobalParam by_params = GDUtil.globalParams as BY_GameGlobalParam;
                InsideMsgUtil.SendInsideMsg(BY_Gold.GOLD_REACH_TARGET, new object[] { m_iGoldVal, m_iPos, m_iShotId, m_iBetValue }, by_params.m_strFishChildKey); 
                Destroy();
            }
        }

        /// <summary>
        /// Reuses an idle entry when there is one, otherwise allocates; callers must call Init on
        /// it.
        /// </summary>
        public ReadyCreateGoldInfo GetReadyCreateGoldInfo()
        {
            if (m_readyCreateGoldIdle.Count > 0)
            {
                return m_readyCreateGoldIdle.Dequeue() as ReadyCreateGoldInfo;
            }
            return new ReadyCreateGoldInfo();
        }
    }

    /// <summary>
    /// Parameters for one coin waiting in m_readyCreateGold until Update passes them to AddGold.
    /// </summary>
    public class ReadyCreateGoldInfo
    {
        public int iGoldType;
        public GameObject parent;
        public Vector3 pos;
        public float time;

        public ReadyCreateGoldInfo()
        {

        }

        public void Init(int iGoldType, GameObject parent, Vector3 pos, float time)
        {
            this.iGoldType = iGoldType;
            this.parent = parent;
            this.pos = pos;
            this.time = time;
        }
    }
}
