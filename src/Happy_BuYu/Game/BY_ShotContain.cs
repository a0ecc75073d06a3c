/*
 * Holds every live shot, recycles finished ones and draws two kinds of hit effects. Each Update
 * drains pending ShotGeneralInfo entries from BY_GameContain into shots and runs each shot. Shots
 * reporting DESTROY move into a per-type idle pool that AddShot reuses, and the per-seat shot
 * counts are copied to the table item. Explosion can target a shot before its info arrives by
 * flagging a key that Update consumes later. OnElectric and ClearElectric build and return arc
 * effects keyed by a numb fish's main ID, and OnRelateFishDead shows point-and-line effects that
 * Update clears after a fixed number of frames. Init must run before Update, which reads the
 * effect container that Init creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYus.Util;

namespace Happy_BuYu.Game
{
    public class BY_ShotContain
    {
        /// <summary>
        /// Upper bound on arcs from one numb fish, counting both dead-fish targets and filler
        /// targets.
        /// </summary>
        public const int ELECTRIC_MAX_NUM = 5;
        /// <summary>
        /// Created with the instance; it is the parent for shots and electric effects.
        /// </summary>
        private GameObject m_shotContain = new GameObject("shotContain");
        public List<BY_ShotBase> m_lisShots = new List<BY_ShotBase>();
        /// <summary>
        /// Finished shots grouped by class type; AddShot takes index 0 of the matching list before
        /// constructing a new shot.
        /// </summary>
        public Dictionary<BY_GameGlobalParam.ShotClassType, List<BY_ShotBase>> m_dicIdleShots = new Dictionary<BY_GameGlobalParam.ShotClassType, List<BY_ShotBase>>();
        /// <summary>
        /// Rolling record of shot IDs and levels; AddShotInfoBak keeps it at 21 entries at most.
        /// </summary>
        public List<ShotInfo> m_lisShotsBak = new List<ShotInfo>();  //子弹信息存储
        /// <summary>
        /// 表示这个子弹没有对应的可以使用的几个条件之一
        /// </summary>
        private Dictionary<string, bool> m_dicShoutNotGeneralShot = new Dictionary<string, bool>();
        /// <summary>
        /// Set by Init, so it refers to the most recently initialised instance.
        /// </summary>
        public static BY_ShotContain m_instance;

        /// <summary>
        /// <Key>numb fish main id,value>electric go which numb fish
        /// </summary>
        private Dictionary<int, List<GameObject>> m_dicElectric = new Dictionary<int, List<GameObject>>();
        /// <summary>
        /// Indexed by seat 0 to 3 and rebuilt by Update each frame.
        /// </summary>
        private int[] m_playerShotNumArr = new int[4];// 每个玩家的子弹数量//四个玩家
        private List<GameObject> m_lisRelateEff = new List<GameObject>();// 一网打尽产生的特效
        private GameObject m_effContainObj;// 一网打尽特效容器
        private BY_GameTableItem tableItem;
        /// <summary>
        /// Counted in Update calls, not seconds.
        /// </summary>
        private int m_iRelateEffShowTime;// 一网打尽产生特效维持的时间，超过时间,就清理掉


        //初始化
        public void Init()
        {
            m_instance = this;
            m_effContainObj = new GameObject();

            m_effContainObj.transform.parent = m_shotContain.transform;
            m_effContainObj.name = "effcontain";
            // The effect container starts hidden; Update runs the relate-effect timer only while
            // it is active.
            m_effContainObj.SetActive(false);
        }

        /// <summary>
        /// Counts the seat's shots that do not report DESTROY, computed on demand from the list
        /// rather than read from the per-frame array.
        /// </summary>
        public int GetPlayerShotNum(int iPlayerPos)
        {
            int iShotNum = 0;
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                if (m_lisShots[i].GetShotStatus() == BY_ShotBase.ShotStatus.DESTROY)
                {
                    continue;
                }
                else
                {
                    if (m_lisShots[i].GetPlayPos() == iPlayerPos)
                        iShotNum++;
                }

            }
            return iShotNum;

        }

        /// <summary>
        /// Calls FastUpdateShot on every shot but never recycles; shots are removed only in Update.
        /// </summary>
        public void FastUpdate()
        {
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                m_lisShots[i].FastUpdateShot();
            }
        }

        public void Update()
        {
            int iShotID = 0;//炮弹id
            int iPos = 0;//炮弹所属位置
            string strKey = string.Empty;
            while (true)
            {
                // Drains every pending shot info this frame; a null result means the queue is
                // empty.
                ShotGeneralInfo shotGeneral = BY_GameContain.Instance().GetShotGeneral();

                if (shotGeneral == null)
                    break;
                iShotID = shotGeneral.iShotID;
                iPos = shotGeneral.iPos;
                // The key joins the two numbers as text, so shot 12 from seat 3 gives "123";
                // Explosion builds its key the same way.
                strKey = iShotID + "" + iPos;

                //表示这个显示已经发生了爆炸，不需要进行处理了_直接回收炮弹消息
                if (m_dicShoutNotGeneralShot.ContainsKey(strKey) && m_dicShoutNotGeneralShot[strKey] == true)
                {
                    m_dicShoutNotGeneralShot[strKey] = false;

                    BY_GameContain.Instance().ReturnShotGeneral(shotGeneral);
                    continue;
                }
                AddShot(shotGeneral);
                // The info goes back to the pool right after AddShot, so a shot should not rely on
                // it after SetShotInfo.
                BY_GameContain.Instance().ReturnShotGeneral(shotGeneral);
            }
            for (int i = 0; i < 4; i++)
            {
                m_playerShotNumArr[i] = 0;
            }
            // The table item is cached on the first Update.
            if (tableItem == null)
            {
                tableItem = GDUtil.tableItem as BY_GameTableItem;
            }
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                m_lisShots[i].UpdateShot();
                // Finished shots go into the idle list for their class type, which is created on
                // first use. RemoveAt followed by i-- keeps the loop on the element that moved
                // into slot i.
                if (m_lisShots[i].GetShotStatus() == BY_ShotBase.ShotStatus.DESTROY)
                {
                    if (!m_dicIdleShots.ContainsKey(m_lisShots[i].GetShotClassType()))
                    {
                        m_dicIdleShots[m_lisShots[i].GetShotClassType()] = new List<BY_ShotBase>();
                    }
                    m_dicIdleShots[m_lisShots[i].GetShotClassType()].Add(m_lisShots[i]);
                    m_lisShots.RemoveAt(i);
                    i--;
                }
                else
                {
                    // Seats outside 0 to 3 are not counted.
                    int iShotPos = m_lisShots[i].GetPlayPos();
                    //重新进行子弹数量的计数
                    if (iShotPos >= 0 && iShotPos < 4)
                        m_playerShotNumArr[iShotPos]++;
                }
            }
            // The counts reach the table every frame, live shots or none.
            m_playerShotNumArr.CopyTo(tableItem.m_playerShotNumArr, 0);

            //一网打尽产生特效维持的时间，超过时间,就清理掉
            if (m_effContainObj.activeSelf)
            {
                m_iRelateEffShowTime++;
                // The counter starts at 0 in OnRelateFishDead, so the effects are cleared on the
                // 29th Update while the container is active.
                if (m_iRelateEffShowTime > 28)
                {
                    ClearRelateEff();
                }
            }
        }
        /// <summary>
        /// 强行指定某个炮弹发射爆炸
        /// <param name="iShotID">指定炮弹ID</param>
        /// <param name="iPos">发射炮弹人的位置</param>
        /// </summary>
        public void Explosion(int iShotID, int iPos)
        {
            // Only the first shot matching both ID and seat explodes.
            bool isHaveDo = false;
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                if (m_lisShots[i].GetShotID() == iShotID && m_lisShots[i].GetPlayPos() == iPos)
                {
                    //注册单一炮爆炸消息
                    m_lisShots[i].Explosion(null);
                    isHaveDo = true;
                    break;
                }
            }
            // If no live shot matches yet, the key is flagged so that Update discards this shot's
            // info when it arrives.
            if (!isHaveDo)
            {
                m_dicShoutNotGeneralShot[iShotID + "" + iPos] = true;
            }
        }
        /// <summary>
        /// 指定位置的子弹，炮弹全部销毁
        /// </summary>
        /// <param name="iPos"></param>
        public void RemoveShot(int iPos)
        {
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                // Only Destroy is requested here; the shots leave m_lisShots later, in Update,
                // once they report DESTROY.
                if (m_lisShots[i].GetPlayPos() != iPos)
                    continue;
                if (m_lisShots[i].GetShotStatus() != BY_ShotBase.ShotStatus.DESTROY)
                {
                    m_lisShots[i].Destroy();
                }
            }
        }

        public void AddShot(ShotGeneralInfo shotGeneral)
        {
            BY_ShotBase shot = null;
            // The pool misses when the type has no list yet or its list is empty.
            if (!m_dicIdleShots.ContainsKey(shotGeneral.shotType) || m_dicIdleShots[shotGeneral.shotType].Count <= 0)
            {
                switch (shotGeneral.shotType)
                {
                    case BY_GameGlobalParam.ShotClassType.SHOT_SUPER://超级炮
                        shot = new BY_SuperShotBase();
                        break;
                    // Ice, electric and vampire shots share BY_SpeShotBase; unlisted types get
                    // BY_ShotWithTrail.
                    case BY_GameGlobalParam.ShotClassType.SHOT_ICE://冰弹
                        shot = new BY_SpeShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_ELECTRIC://电弹
                        shot = new BY_SpeShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_VAMPIRE://吸金弹
                        shot = new BY_SpeShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_PENETRATE://穿刺弹
                        shot = new BY_PenetrateShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_FREEZE://冰冻弹
                        shot = new BY_FreezeShotBase();
                        break;
                    default:
                        shot = new BY_ShotWithTrail();
                        break;
                }
            }
            else
            {
                // Reuses the oldest idle shot of this type.
                shot = m_dicIdleShots[shotGeneral.shotType][0];
                m_dicIdleShots[shotGeneral.shotType].RemoveAt(0);
            }
            if (shot != null)
            {
                // A new or reused shot is prepared under the shared container before joining the
                // live list.
                shot.SetShotInfo(shotGeneral, m_shotContain);
                m_lisShots.Add(shot);

                //添加子弹信息
                ShotInfo shotInfo = new ShotInfo();
                shotInfo.m_iShotID = shotGeneral.iShotID;
                shotInfo.m_iShotLevl = shotGeneral.iShotLevel;
                AddShotInfoBak(shotInfo);
            }
        }

        /// <summary>
        /// 清理自己界面上的所有子弹,一般是在技能抽走了自己的炮以后进行处理
        /// </summary>
        public void ClearSelfShot()
        {
            // Shots are matched to the local player through m_iTableNumExtra.
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                if (m_lisShots[i].GetPlayPos() == player.m_iTableNumExtra)
                {
                    m_lisShots[i].Explosion(null);
                }
            }
        }

        #region 电炮
        /// <summary>
        /// 电弹炮发出电弧连
        /// </summary>
        /// <param name="iNumbfishMainID"></param>
        public void OnElectric(int iNumbfishMainID)
        {

            // This local variable hides the cached field, and the table item is read fresh here.
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem.m_listNumbFishInfo.Count <= 0)
            {
                return;
            }

            int i = 0;
            int j = 0;

            BY_FishBase NumbFish = null;
            for (i = 0; i < tableItem.m_listNumbFishInfo.Count; i++)
            {
                if (tableItem.m_listNumbFishInfo[i].m_iMainID == iNumbfishMainID)
                {
                    NumbFish = tableItem.m_listNumbFishInfo[i];
                    // The numb fish is removed from the table's list as soon as it is found, even
                    // when the method then returns early.
                    tableItem.m_listNumbFishInfo.RemoveAt(i);
                    break;
                }
            }
            if (NumbFish == null)
                return;
            List<BY_FishBase> lisFish = BY_FishContain.m_instance.m_lisFishs;
            List<LogicFishDeadInfo> lisReduceFish = tableItem.m_lisLastDeadFishInfo;
            // With no recorded dead fish, StopSpasticity(true) is called and no arcs are drawn.
            if (tableItem.m_lisLastDeadFishInfo.Count <= 0)
            {
                (NumbFish as BY_NumbFish).StopSpasticity(true);
                return;
            }

            List<GameObject> lisElectric = new List<GameObject>();
            //电鱼放一个电球
            Vector3 numbFishViewPos = UnityEngine.Camera.main.WorldToScreenPoint(NumbFish.m_pRealyAutoFirePos.transform.position);
            numbFishViewPos = BY_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(numbFishViewPos);
            GameObject goRes = BY_GameContain.Instance().GetGameObject("Game/effect/electric/net_tou");
            goRes.transform.parent = m_shotContain.transform;
            BY_GameObjectUtil.SetLayer(goRes.transform, "Shot");
            goRes.transform.localPosition = numbFishViewPos;
            goRes.name = "net_tou";
            goRes.SetActive(true);
            lisElectric.Add(goRes);

            // Sorted by descending gold value so the richest dead fish get arcs first; this
            // reorders the table's own list.
            lisReduceFish.Sort(CompareFishDeadInfo);
            for (i = 0; i < lisReduceFish.Count; i++)
            {
                // Only the first five dead entries are tried. One entry draws an arc for every
                // live fish with the same main and sub ID, and an entry with no live match draws
                // none.
                if (i >= ELECTRIC_MAX_NUM)
                    break;
                for (j = 0; j < lisFish.Count; j++)
                {
                    if (lisReduceFish[i].iMainID == lisFish[j].m_iMainID &&
                        lisReduceFish[i].iSubID == lisFish[j].m_iSubID)
                    {
                        AddElectric(numbFishViewPos, lisFish[j].m_pRealyAutoFirePos.transform.position, ref lisElectric);
                    }
                }
            }
            // Filler arcs use the remaining slots: 2 dead entries leave 3 slots, taken from live
            // fish not in the dead list, scanning from the end of the fish list. With 5 or more
            // dead entries, no filler is added.
            int iResLeftElectric = ELECTRIC_MAX_NUM - lisReduceFish.Count;
            if (iResLeftElectric > 0)
            {
                List<BY_FishBase> lisResFish = new List<BY_FishBase>();
                for (i = lisFish.Count - 1; i >= 0; i--)
                {
                    bool isConcatDeadFish = false;
                    for (j = 0; j < lisReduceFish.Count; j++)
                    {
                        if (lisFish[i].m_iMainID == lisReduceFish[j].iMainID &&
                            lisFish[i].m_iSubID == lisReduceFish[j].iSubID)
                        {
                            isConcatDeadFish = true;
                            break;
                        }
                    }
                    //没有包含在内
                    if (isConcatDeadFish == false)
                    {
                        //剩余的电鱼显示还没有超过限制
                        if (lisResFish.Count < iResLeftElectric)
                        {
                            lisResFish.Add(lisFish[i]);
                        }
                        else
                        {
                            // The scan stops at the first eligible fish beyond the quota.
                            break;
                        }
                    }
                }
                for (i = 0; i < lisResFish.Count; i++)
                {
                    AddElectric(numbFishViewPos, lisResFish[i].m_pRealyAutoFirePos.transform.position, ref lisElectric);

                }
            }

            // Dictionary.Add throws if the main ID already has arcs, so ClearElectric must run for
            // an ID before it is used again.
            m_dicElectric.Add(NumbFish.m_iMainID, lisElectric);
            (NumbFish as BY_NumbFish).StopSpasticity(false);

        }

        /// <summary>
        /// Sorts by descending gold: 50 against 20 returns -1, placing 50 first; equal values
        /// return 0.
        /// </summary>
        private int CompareFishDeadInfo(LogicFishDeadInfo a, LogicFishDeadInfo b)
        {
            int iGoldA = BY_FishProfiles.GetFishGoldNum(a.iFishType);
            int iGoldB = BY_FishProfiles.GetFishGoldNum(b.iFishType);
            if (iGoldA > iGoldB)
                return -1;
            else if (iGoldA < iGoldB)
                return 1;
            return 0;
        }

        /// <summary>
        /// 增加电弹连
        /// </summary>
        /// <param name="vNumbFishViewPos"></param>
        /// <param name="vFishPos"></param>
        /// <param name="lisElectric"></param>
        private void AddElectric(Vector3 vNumbFishViewPos, Vector3 vFishPos, ref List<GameObject> lisElectric)
        {

            // Uses the same main-camera to gun-camera conversion as OnElectric.
            Vector3 vFishViewPos = UnityEngine.Camera.main.WorldToScreenPoint(vFishPos);
            vFishViewPos = BY_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(vFishViewPos);
            //创建两点间的电弧
            GameObject goRes = BY_GameContain.Instance().GetGameObject("Game/effect/electric/shandianlian");
            goRes.transform.parent = m_shotContain.transform;
            goRes.SetActive(true);
            goRes.name = "shandianlian";
            lisElectric.Add(goRes);
            goRes.transform.localPosition = vNumbFishViewPos;
            Vector3 vDir = vFishViewPos - vNumbFishViewPos;
            // With y dropped, the angle to forward is measured in the x-z plane. Vector3.Angle is
            // never negative, so a target to the left (smaller x) gets the angle negated.
            vDir.y = 0;
            float fRoteY = Vector3.Angle(vDir, Vector3.forward);
            if (vFishViewPos.x < vNumbFishViewPos.x)//在左面
            {
                fRoteY = -fRoteY;
            }
            goRes.transform.localRotation = Quaternion.Euler(-90, fRoteY, 0);
            Vector3 vLocalScale = goRes.transform.localScale;
            float fDistance = Vector3.Distance(Vector3.zero, vDir);
            // Arc length follows distance: a distance of 4 gives y 0.8 and line width 0.6, and a
            // distance of 10 gives y 2 and width 1.2.
            vLocalScale.y = fDistance * 0.2f;
            goRes.transform.localScale = vLocalScale;
            GameObject shandian = goRes.transform.Find("shandian_scale/shandian").gameObject;
            LineRenderer shandianRenderer = shandian.GetComponent<LineRenderer>();
            if (vLocalScale.y <= 1)
            {
                shandianRenderer.SetWidth(0.6f, 0.6f);
            }
            else
            {
                shandianRenderer.SetWidth(1.2f, 1.2f);
            }
            // The tail effect is parented to the prefab's net_wei_gd child and recorded in the
            // same list, so ClearElectric returns it too.
            GameObject netWeiGdGo = goRes.transform.Find("net_wei_gd").gameObject;
            GameObject netWei = BY_GameContain.Instance().GetGameObject("Game/effect/electric/net_wei");
            netWei.transform.parent = netWeiGdGo.transform;
            netWei.SetActive(true);
            netWei.transform.localPosition = Vector3.zero;
            netWei.name = "net_wei";
            lisElectric.Add(netWei);
            shandian.GetComponent<Animation>().Play();

        }
        /// <summary>
        /// 清理电弹连
        /// </summary>
        /// <param name="iMainID"></param>
        public void ClearElectric(int iMainID)
        {
            List<GameObject> lisElectric = null;
            if (m_dicElectric.TryGetValue(iMainID, out lisElectric))
            {
                for (int i = 0; i < lisElectric.Count; i++)
                {
                    GameObject goSrc = lisElectric[i];
                    // The names set at creation decide which pool path each object goes back to;
                    // any other name is destroyed.
                    if (goSrc.name == "net_tou")
                    {
                        BY_GameContain.Instance().ReturnGameObject("Game/effect/electric/net_tou", goSrc, true);
                    }
                    else if (goSrc.name == "shandianlian")
                    {
                        BY_GameContain.Instance().ReturnGameObject("Game/effect/electric/shandianlian", goSrc, true);
                    }
                    else if (goSrc.name == "net_wei")
                    {
                        BY_GameContain.Instance().ReturnGameObject("Game/effect/electric/net_wei", goSrc, true);
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(goSrc);
                    }
                    lisElectric[i] = null;
                }
                // Does nothing when the ID has no entry.
                m_dicElectric.Remove(iMainID);
            }
        }
        #endregion

        #region 一网打尽
        public void OnRelateFishDead()
        {
            // Every live fish matching a dead entry by main and sub ID adds one point.
            List<LogicFishDeadInfo> lisReduceFish = (GDUtil.tableItem as BY_GameTableItem).m_lisLastDeadFishInfo;
            List<Vector3> lisProducePoint = new List<Vector3>();
            List<BY_FishBase> lisFish = BY_FishContain.m_instance.m_lisFishs;
            // Earlier effects are cleared first, so only one set shows at a time.
            if (m_lisRelateEff.Count > 0)
                ClearRelateEff();
            for (int i = 0; i < lisReduceFish.Count; i++)
            {
                for (int j = 0; j < lisFish.Count; j++)
                {
                    if (lisFish[j].m_iMainID == lisReduceFish[i].iMainID &&
                        lisFish[j].m_iSubID == lisReduceFish[i].iSubID)
                    {
                        lisProducePoint.Add(lisFish[j].m_pRealyAutoFirePos.transform.position);
                    }
                }
            }

            for (int i = 0; i < lisProducePoint.Count; i++)
            {
                GameObject goPoint = BY_GameContain.Instance().GetGameObject("Game/effect/yiwangdajin/eff_relate_point");
                goPoint.transform.parent = m_effContainObj.transform;
                goPoint.transform.position = lisProducePoint[i];
                goPoint.SetActive(true);
                goPoint.name = "eff_point";
                m_lisRelateEff.Add(goPoint);
            }

            // N points give N-1 lines in list order. Each line starts at point i, and its second
            // vertex is set to the offset from point i to point i+1.
            for (int i = 0; i < lisProducePoint.Count - 1; i++)
            {
                GameObject goLine = BY_GameContain.Instance().GetGameObject("Game/effect/yiwangdajin/eff_relate_line");
                goLine.transform.parent = m_effContainObj.transform;
                goLine.transform.position = lisProducePoint[i];
                goLine.SetActive(true);
                goLine.name = "eff_line";
                Vector3 vDir = lisProducePoint[i + 1] - lisProducePoint[i];
                goLine.transform.Find("relate_line").gameObject.GetComponent<LineRenderer>().SetPosition(1, vDir);
                m_lisRelateEff.Add(goLine);
            }
            // Restarts the timer that Update uses to clear these effects.
            m_iRelateEffShowTime = 0;
            m_effContainObj.SetActive(true);

        }
        /// <summary>
        /// 清理一网打尽产生的特效
        /// </summary>
        private void ClearRelateEff()
        {
            for (int i = 0; i < m_lisRelateEff.Count; i++)
            {
                GameObject goSrc = m_lisRelateEff[i];
                if (goSrc.name == "eff_point")
                {
                    // Objects are returned under the same "eff_relate_point" and
                    // "eff_relate_line" paths they were taken from.
                    BY_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/eff_relate_point", goSrc, true);
                }
                else if (goSrc.name == "eff_boom")
                {
                    BY_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/shandianlian", goSrc, true);
                }
                else if (goSrc.name == "eff_line")
                {
                    BY_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/eff_relate_line", goSrc, true);
                }
                else
                {
                    UnityEngine.Object.Destroy(goSrc);
                }
                m_lisRelateEff[i] = null;
            }
            m_lisRelateEff.Clear();
            // Hiding the container stops the timer in Update.
            m_effContainObj.SetActive(false);
        }
        #endregion


        private void AddShotInfoBak(ShotInfo shotInfo)
        {
            // Once the record has more than 20 entries, each add first drops the oldest, so it
            // holds at most 21.
            if (m_lisShotsBak.Count > 20)
            {
                m_lisShotsBak.RemoveAt(0);
                m_lisShotsBak.Add(shotInfo);
            }
            else
            {
                m_lisShotsBak.Add(shotInfo);
            }
        }

        /// <summary>
        /// 通过id找到对应的炮弹等级
        /// </summary>
        /// <param name="iShotID"></param>
        /// <returns></returns>
        public int GetShotLevlByID(int iShotID)
        {
            // Returns the level of the oldest matching entry, or 0 when the ID is not in the
            // record.
            int levl = 0;
            for (int i = 0; i < m_lisShotsBak.Count; i++)
            {
                if (m_lisShotsBak[i].m_iShotID == iShotID)
                {
                    levl = m_lisShotsBak[i].m_iShotLevl;
                    break;
                }
            }
            return levl;
        }

    }
    /// <summary>
    /// One entry of the rolling shot record: shot ID and level.
    /// </summary>
    public class ShotInfo
    {
        public int m_iShotID;
        public int m_iShotLevl;
    }

}
