/*
 * Owns every live fish and the per-type pools they are recycled through. Init must run once before
 * Update: it creates the shared animation manager on a container GameObject, writes first-frame
 * mesh data into the cached prefab assets and prefills the idle pools. Each Update turns pending
 * FishGeneralInfo records from BY_GameContain into fish, reusing idle ones where it can, then
 * ticks every live fish and moves destroyed ones back into the idle pool of their type. The other
 * public methods route game events to fish matched by main and sub id, and TollGate and
 * TollGateEnd manage a separate run-out list that gets extra ticks.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game{
    public class BY_FishContain
    {
        private const string TAG = "BY_FishContain ";

        public const string ADD_GAINT_FISH = "addGaintFish";
        public const string ADD_BOSS_FISH = "addBossFish";
        public const string REMOVE_GAINT_FISH = "removeGaintFish";
        public const string MAKE_UP_FISH_GOLD = "makeUpFishGold";

        /// <summary>
        /// Created in PreInitResource as a component on m_fishContain; static so fish classes such
        /// as BY_BossFish can play and time animations through it.
        /// </summary>
        public static BY_FishAnimManage m_animManage;
        /// <summary>
        /// Set by the constructor, so it always points at the most recently constructed container.
        /// </summary>
        public static BY_FishContain m_instance;

        public List<BY_FishBase> m_lisFishs = new List<BY_FishBase>();                              // 鱼对象容器

        /// <summary>
        /// Idle fish objects per type. InitResource adds a key for every preloaded type and
        /// AddFishBase adds one for any new type, and Update relies on this when it indexes the
        /// dictionary by a destroyed fish's type.
        /// </summary>
        private Dictionary<int, List<BY_FishBase>> m_dicIdleFishBase = new Dictionary<int, List<BY_FishBase>>();
        /// <summary>
        /// Fish queued by TollGateEnd to get six extra Update calls per frame. An entry is dropped
        /// once it reaches the destroy status, and TollGate clears the whole list.
        /// </summary>
        private List<BY_FishBase> m_lisFishShouldOut = new List<BY_FishBase>();
        /// <summary>
        /// Parent for all fish bodies and preloaded objects, and host of m_animManage.
        /// </summary>
        private GameObject m_fishContain = new GameObject("fishContain");
        public BY_FishContain()
        {
            m_instance = this;
        }

        /// <summary>
        /// PreInitResource must come first: it creates m_animManage and stores mesh-bound prefabs
        /// under the same key strings that InitResource then requests.
        /// </summary>
        public void Init(){
            // 将可能用到的对象预制出来
            PreInitResource();
            // 初始化资源容器
            InitResource();
        }

        public void AdjustPosition()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            if (myPlayer.m_iDisplayPos == 2)
            {
            }
            else if (myPlayer.m_iDisplayPos == 3)
            {
            }
        }

        /// <summary>
        /// Binds mesh data for every known fish type except 1000, 1001 and group types. The type
        /// comes from the attribute value, not the dictionary key.
        /// </summary>
        private void PreInitResource()
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            // 加载动画数据管理器预制对象
            m_animManage = m_fishContain.AddComponent<BY_FishAnimManage>();
            m_animManage.Init();

            // 加载鱼的网格
            int iFishType = 0;
            Dictionary<int, FishAttribute> dicAllFishAttri = BY_FishProfiles.GetAllFishAttri();
            foreach (KeyValuePair<int, FishAttribute> pair in dicAllFishAttri)
            {
                iFishType = pair.Value.m_iFishType;
                if (iFishType == 1000)
                {
                    continue;
                }
                if (iFishType == 1001)
                {
                    continue;
                }
                if (globalParams.IsFishGroup(iFishType))
                {
                    continue;
                }
                AddMesh("Game/fish/prefab/" + iFishType, iFishType);
            }
        }

        private void ChangeMesh(string key, int iFishType)
        {
            GameObject obj = null;;
            GameObject who = null;;
            GameObject newWho = null;;
            MeshFilter lMeshFilter = null;;
            MeshRenderer lMeshRenderer = null;;

            obj = AssetUtil.GetAsset(0, key, true) as GameObject;

            // 改变渲染方式
            who = obj.transform.FindChild(iFishType + string.Empty).gameObject;
            newWho = new GameObject();
            newWho.name = iFishType + string.Empty;
            newWho.transform.parent = who.transform.parent;
            newWho.transform.localPosition = who.transform.localPosition;
            newWho.transform.localScale = who.transform.localScale;
            newWho.transform.localRotation = who.transform.localRotation;
            newWho.layer = who.layer;
            while(who.transform.childCount > 0)
            {
                who.transform.GetChild(0).gameObject.transform.parent = newWho.transform;
            }
            GameObject.DestroyImmediate(who);

			// 绑房数据
            who = obj.transform.FindChild(iFishType + string.Empty).Find(iFishType + string.Empty).gameObject;
            newWho = new GameObject();
            newWho.name = iFishType + string.Empty;
            lMeshFilter = newWho.AddComponent<MeshFilter>();
            lMeshFilter.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
            if (BY_FishAnimManage.m_dicFishAnimData[iFishType].normals != null)
            {
                lMeshFilter.mesh.normals = BY_FishAnimManage.m_dicFishAnimData[iFishType].normals[0][0];
            }
            lMeshFilter.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
            lMeshFilter.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
            lMeshFilter.mesh.RecalculateNormals();
            lMeshRenderer = newWho.AddComponent<MeshRenderer>();
            lMeshRenderer.sharedMaterials = who.GetComponent<Renderer>().sharedMaterials;
            newWho.transform.parent = who.transform.parent;
            newWho.transform.localPosition = who.transform.localPosition;
            newWho.transform.localRotation = who.transform.localRotation;
            newWho.layer = who.layer;
            GameObject.DestroyImmediate(who);

            AssetUtil.SetAsset(0, key, obj);
        }

        /// <summary>
        /// Looks up the prefab asset and finds its child named after the type, then that child's
        /// same-named child. It writes the first animation frame into that object's MeshFilter and
        /// stores the object back in AssetUtil. A missing asset, MeshFilter or animation entry
        /// returns without change, and warnings print only when CPrint.isPrint is set.
        /// </summary>
        private void AddMesh(string key,int iFishType)
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            if (globalParams.IsFishGroup(iFishType))
            {
                return;
            }
            GameObject obj = AssetUtil.GetAsset(0, key, true) as GameObject;
            if(obj == null)
            {
                return ;
            }
            MeshFilter lMeshFilter = obj.transform.FindChild(iFishType + string.Empty).Find(iFishType + string.Empty).GetComponent<MeshFilter>();
            if (lMeshFilter == null)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "鱼" + iFishType + "缺少MeshFilter组件");
                }
                return;
            }
            // This guard skips, with a warning, any type that has no loaded animation entry.
            if (!BY_FishAnimManage.m_dicFishAnimData.ContainsKey(iFishType))
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "鱼" + iFishType + "缺少网格动画数据");
                }
                return;
            }
            try
            {
                // Vertices are assigned before triangles because Unity rejects triangle indices
                // that point past the current vertex count; only frame [0][0] is written.
                lMeshFilter.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
                if (BY_FishAnimManage.m_dicFishAnimData[iFishType].normals != null)
                {
                    lMeshFilter.mesh.normals = BY_FishAnimManage.m_dicFishAnimData[iFishType].normals[0][0];
                }
                lMeshFilter.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
                lMeshFilter.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
                // Recomputes normals from the new triangles, replacing the normals assigned above
                // when present.
                lMeshFilter.mesh.RecalculateNormals();

                // Reached only when every assignment succeeded; after an exception the asset is
                // not stored back.
                AssetUtil.SetAsset(0, key, obj);
            }
            catch (System.Exception ex)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "鱼" + iFishType + "绑定网格动画数据报错");
                }
            }
        }

        /// <summary>
        /// Creates an idle list for each type other than 1000 and 1001 and fills it with fish
        /// objects, while warming BY_GameContain's object pool for the same prefab key.
        /// </summary>
        private void InitResource()
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;

            int iFishType = 0;
            int preloadCount = 0;
            string key = string.Empty;
            List<GameObject> lisObj = new List<GameObject>();
            Dictionary<int, FishAttribute> dicAllFishAttri = BY_FishProfiles.GetAllFishAttri();
            foreach (KeyValuePair<int, FishAttribute> pair in dicAllFishAttri)
            {
                iFishType = pair.Value.m_iFishType;
                if (iFishType == 1000)
                {
                    continue;
                }
                if (iFishType == 1001)
                {
                    continue;
                }
                m_dicIdleFishBase[iFishType] = new List<BY_FishBase>();
                // Default is 4, shoals get 24, bosses and groups get 0. Later checks override
                // earlier ones, so a type that is both a shoal and a boss gets 0, not 24.
                preloadCount = 4;
                key = "Game/fish/prefab/" + iFishType;
                if (globalParams.IsFishShoal(iFishType))
                {
                    preloadCount = 24;
                }
                if (globalParams.IsFishBoss(iFishType))
                {
                    preloadCount = 0;
                }
                if (globalParams.IsFishGroup(iFishType))
                {
                    preloadCount = 0;
                }
                for (int i = 0; i < preloadCount; i++)
                {
                    // The fish object is added before the null check, so on the iteration that
                    // breaks, the idle list still grows by one while no scene object is held for
                    // it.
                    m_dicIdleFishBase[iFishType].Add(GetFishClass(iFishType));
                    GameObject obj = BY_GameContain.Instance().GetGameObject(key);
                    if (obj == null)
                    {
                        break;
                    }
                    obj.transform.parent = m_fishContain.transform;
                    lisObj.Add(obj);
                }
                // Scene objects are fetched all at once and only then returned. This forces the
                // pool to hold preloadCount separate instances instead of handing the same one back each
                // time.
                for (int i = 0; i < lisObj.Count; i++)
                {
                    BY_GameContain.Instance().ReturnGameObject(key, lisObj[i], true);
                }
                // Emptied per type so each type returns only its own objects.
                lisObj.Clear();
            }
            // Empties the static melee attack list once all pools are built.
            BY_MeleeAttackFish.m_attackFish.Clear();
        }

        /// <summary>
        /// Sends types 1000, 1001 and 1002 out of the board, then empties the run-out list so no
        /// fish keeps getting the extra ticks from Update.
        /// </summary>
        public void TollGate()
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                switch (m_lisFishs[i].m_iFishType)
                {
                    case 1000:
                    case 1001:
                    case 1002:
                        m_lisFishs[i].HandleOutBoard();
                        break;
                }
            }
            m_lisFishShouldOut.Clear();
        }

        /// <summary>
        /// Sends giant fish out, then queues every live fish, giant ones included, for extra ticks.
        /// There is no duplicate check, so a second call before TollGate adds each fish again and
        /// it is ticked twelve extra times per frame.
        /// </summary>
        public void TollGateEnd()
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (BY_GameGlobalParam.IsGaintFish(m_lisFishs[i].m_iFishType))
                {
                    m_lisFishs[i].HandleOutBoard();
                }
            }
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishShouldOut.Add(m_lisFishs[i]);
            }
            Debug.Log(m_lisFishShouldOut.Count);
        }

        /// <summary>
        /// Order per frame: create pending fish, tick the run-out list, then tick and recycle the
        /// live list.
        /// </summary>
        public void Update()
        {
            FishGeneralInfo pFishGeneralInfo = null;
            // Drains every queued record in the same frame, so creation is never spread across
            // frames.
            while ((pFishGeneralInfo = BY_GameContain.Instance().GetFishGeneral()) != null)
            {
                Create(pFishGeneralInfo);
            }

            for (int i = 0; i < m_lisFishShouldOut.Count; i++)
            {
                // 鱼的逻辑循环
                m_lisFishShouldOut[i].Update();
                // Six Update calls move a run-out fish six logic steps per frame. Such a fish is
                // also in m_lisFishs, so it is updated once more in the loop below.
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();

                // A destroyed fish only leaves this list here; it stays in m_lisFishs until the
                // loop below recycles it.
                if (m_lisFishShouldOut[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    m_lisFishShouldOut.RemoveAt(i);
                    i--;                                                                    // 移除数组，后面的数组往前挪了一位， 所以需要当前下标停留1帧
                }
            }

            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                // 鱼的逻辑循环
                m_lisFishs[i].Update();

                if (m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    // Recycled into its type's idle list; the key exists because AddFishBase
                    // creates it before any fish of that type goes live.
                    m_dicIdleFishBase[m_lisFishs[i].m_iFishType].Add(m_lisFishs[i]);
                    // Also removed from the run-out list so the pooled object gets no further
                    // extra ticks.
                    m_lisFishShouldOut.Remove(m_lisFishs[i]);
                    if (m_lisFishs[i].m_bGaintFish)
                    {
                        InsideMsgUtil.SendInsideMsg(REMOVE_GAINT_FISH, m_lisFishs[i].m_iFishType, ((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey));
                    }
                    m_lisFishs.RemoveAt(i);
                    i--;                                                                    // 移除数组，后面的数组往前挪了一位， 所以需要当前下标停留1帧
                }
            }
        }

        /// <summary>
        /// Kills the first live fish with matching main and sub id. When none matches, the payout
        /// is computed here and sent as MAKE_UP_FISH_GOLD to listeners under the fish child key.
        /// </summary>
        public void FishDead(int iMainID, int iSubID, int iFishType, int iExtraMoney, bool bDoubleMatchScore, int iDeadDelay = 0)
        {
            bool bNeedMakeUpGold = true;
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].Dead(true, iExtraMoney, iDeadDelay);
                    bNeedMakeUpGold = false;
                    break;
                }
            }
            if (bNeedMakeUpGold)
            {
                BY_GameTableItem gametableItem = GDUtil.tableItem as BY_GameTableItem;
                int iGoldNum = 0;
                if (gametableItem.m_bIsLastFreeTax)
                {
                    // Payout is (gold value + extra) times the last bet, read from the tax-free
                    // table when m_bIsLastFreeTax is set; e.g. value 20, extra 5 and bet 10 give
                    // 250.
                    iGoldNum = (BY_FishProfiles.GetFishGoldNumWithoutTax_fishDeal(iFishType) + iExtraMoney) * gametableItem.m_iLastBetValue;
                }
                else
                {
                    iGoldNum = (BY_FishProfiles.GetFishGoldNum(iFishType) + iExtraMoney) * gametableItem.m_iLastBetValue;
                }
                // Payload order is last position, gold amount, last shot id.
                int[] iInfoArr = new int[3] { gametableItem.m_iLastPos, iGoldNum, gametableItem.m_iLastShotId };

                InsideMsgUtil.SendInsideMsg(MAKE_UP_FISH_GOLD, iInfoArr, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }
        public void FishCall(int iMainID, int iSubID)
        {
        }
        /// <summary>
        /// Only the first matching fish is handled, and a fish in SPATIAL or SPATIAL_BROKEN status
        /// ignores the attack; the -1 is passed to HandleAttack as is.
        /// </summary>
        public void FishAttack(LogicFishShotInfo logicFishShotInfo)
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == logicFishShotInfo.iMainId && m_lisFishs[i].m_iSubID == logicFishShotInfo.iSubId)
                {
                    if (m_lisFishs[i].CheckSpeStatus(BY_GameGlobalParam.FishSpeStatus.SPATIAL_STATUS) || m_lisFishs[i].CheckSpeStatus(BY_GameGlobalParam.FishSpeStatus.SPATIAL_BROKEN_STATUS))
                    {
                        return;
                    }
                    m_lisFishs[i].HandleAttack(logicFishShotInfo.iMyId,-1);
                    return;
                }
            }
        }
        /// <summary>
        /// Applies to the first match only and logs a warning when no fish matches.
        /// </summary>
        public void AddSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].AddSpeStatus(speStatus);
                    return;
                }
            }
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "加鱼的特殊状态 no search");
            }
        }
        /// <summary>
        /// Unlike AddSpeStatus, removes from every matching fish and is silent when none matches.
        /// </summary>
        public void RemoveSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].RemoveSpeStatus(speStatus);
                }
            }
        }
        /// <summary>
        /// Ends the SPEAK phase of each matching boss via HandleBossSpeakFinal; a matching fish
        /// must be a BY_BossFish.
        /// </summary>
        public void SpeakFinal(int iMainID, int iSubID)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    ((m_lisFishs[i] as BY_BossFish)).HandleBossSpeakFinal();
                }
            }
        }

        // create a fish
        private void Create(FishGeneralInfo generalInfo)
        {
            // Type 1001 is dropped here, and its record is not returned to BY_GameContain.
            if (generalInfo.iFishType == 1001)
            {
                return;
            }
            AddFishBase(generalInfo);
            
            // Handed back only after AddFishBase has used the record.
            BY_GameContain.Instance().ReturnFishGeneral(generalInfo);
        }

        // 往鱼的管理器中添加一个鱼对象
        private void AddFishBase(FishGeneralInfo generalInfo)
        {
            if (!m_dicIdleFishBase.ContainsKey(generalInfo.iFishType))
            {
                m_dicIdleFishBase[generalInfo.iFishType] = new List<BY_FishBase>();
            }
            BY_FishBase lFishBase = null;
            // Takes the oldest idle fish of the type, or else builds a new one through
            // GetFishClass.
            if (m_dicIdleFishBase[generalInfo.iFishType].Count > 0)
            {
                lFishBase = m_dicIdleFishBase[generalInfo.iFishType][0];
                m_dicIdleFishBase[generalInfo.iFishType].RemoveAt(0);
            }
            else
            {
                lFishBase = GetFishClass(generalInfo.iFishType);
            }
            // On failure the body is destroyed and the object goes back to the idle list, so it
            // never enters m_lisFishs.
            if(!lFishBase.SetFishInfo(generalInfo))
            {
                GameObject.Destroy(lFishBase.m_pFishBodyInfo);
                m_dicIdleFishBase[generalInfo.iFishType].Add(lFishBase);
                return;
            }

            lFishBase.m_pFishBodyInfo.transform.parent = m_fishContain.transform;
            m_lisFishs.Add(lFishBase);
            if(lFishBase.m_bGaintFish)
            {
                // Listeners hear about a giant fish here and again on its removal in Update, so
                // add and remove messages pair up.
                InsideMsgUtil.SendInsideMsg(ADD_GAINT_FISH, generalInfo.iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        /// <summary>
        /// Maps a fish type to its class. The group and egg checks run before the switch, so they
        /// win over any type listed there, and unlisted types get plain BY_FishBase.
        /// </summary>
        public BY_FishBase GetFishClass(int iFishType)
        {
            BY_FishBase fishBase = null;
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            if(globalParams.IsFishGroup(iFishType))
            {
                fishBase = new BY_GroupFish();
                return fishBase;
            }
            if (globalParams.IsFishEgg(iFishType))
            {
                fishBase = new BY_Egg();
                return fishBase;
            }
            switch (iFishType)
            {
                case 5:      // 河豚王
                    fishBase = new BY_PufferKing();
                    break;
                case 6:      // 乱战鱼
                    fishBase = new BY_MeleeAttackFish();
                    break;
                case 1000:           // 水桶
                case 1001:
                    fishBase = new BY_Bucket();
                    break;
                case 1002:         // 青贝
                    fishBase = new BY_Mejillon();
                    break;
                case 78:       // 螃蟹王
                    fishBase = new BY_CrabKing();
                    break;
                case 69:
                case 70:
                case 71:
                    fishBase = new BY_GoldFish();
                    break;
                case 42:    // 龙头盔
                    fishBase = new BY_Helmet();
                    break;
                case 54:        // 章鱼
                case 86:
                case 87:
                case 16:
                    fishBase = new BY_Octopus();
                    break;
                case 4:           // 海马
                    fishBase = new BY_SeaHorse();
                    break;
                case 11:           // 海胆
                    fishBase = new BY_Urchins();
                    break;
                case 63:        // 普通海马
                    fishBase = new BY_NormalSeaHorse();
                    break;
                case 29:  // 全屏炸弹
                    fishBase = new BY_AllScreenBomb();
                    break;
                case 45:        // 水母
                case 53:
                    fishBase = new BY_JellyFish();
                    break;
                case 27:     // 麻痹鱼
                    fishBase = new BY_NumbFish();
                    break;
                case 60:     // 美人鱼
                    fishBase = new BY_Mermaid();
                    break;
                default:
                    fishBase = new BY_FishBase();
                    break;
            }
            return fishBase;
        }

        private int GetFishLayer(int iFishType)
        {
            FishAttribute fishAttri = BY_FishProfiles.GetFishAttri(iFishType);
            if (fishAttri == null)
            {
                return 1;
            }
            return fishAttri.m_iLayer;
        }
    }
}
