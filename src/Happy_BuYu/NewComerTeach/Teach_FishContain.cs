/*
 * Keeps the tutorial's live fish and pools their idle objects by fish type. Init first writes mesh
 * animation data into the cached fish prefabs, then pre-warms pooled objects for each type. After
 * that, each Update turns every pending spawn record from Teach_GameContain into a fish, steps
 * every live fish, and moves destroyed ones back into their type's idle list. Events such as
 * death, special status and boss speech find a fish by its main and sub ID pair in m_lisFishs.
 * TollGateEnd queues all live fish in a second list that Update steps faster until they are
 * destroyed.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_FishContain
    {
        private const string TAG = "Teach_FishContain ";

        /// <summary>
        /// 增加大鱼
        /// </summary>
        public const string ADD_GAINT_FISH = "addGaintFish";

        /// <summary>
        /// 增加BOSS鱼
        /// </summary>
        public const string ADD_BOSS_FISH = "addBossFish";

        /// <summary>
        /// 移除大鱼
        /// </summary>
        public const string REMOVE_GAINT_FISH = "removeGaintFish";

        /// <summary>
        /// 鱼死亡获得金币
        /// </summary>
        public const string MAKE_UP_FISH_GOLD = "makeUpFishGold";

        /// <summary>
        /// Shared animation manager, added by PreInitResource as a component on the fishContain
        /// object; it is null until Init has run.
        /// </summary>
        public static Teach_FishAnimManage m_animManage;
        /// <summary>
        /// Set by the constructor, so static callers reach the most recently built instance.
        /// </summary>
        public static Teach_FishContain m_instance = null;
        /// <summary>
        /// Live fish in creation order; the ID lookups below scan this list from the front.
        /// </summary>
        public List<Teach_FishBase> m_lisFishs = new List<Teach_FishBase>();
        /// <summary>
        /// Idle fish script objects keyed by fish type; AddFishBase takes from index 0 and Update
        /// appends recycled fish at the end.
        /// </summary>
        Dictionary<int, List<Teach_FishBase>> m_dicIdleFishBase = new Dictionary<int, List<Teach_FishBase>>();


        /// <summary>
        /// Fish being pushed out at a stage end. Each of them is still in m_lisFishs, so Update
        /// steps it in both of its loops.
        /// </summary>
        List<Teach_FishBase> m_lisFishShouldOut = new List<Teach_FishBase>();

        /// <summary>
        /// Root scene object, created as a field initializer before the constructor runs; it
        /// parents pooled and live fish bodies and carries the anim manager component.
        /// </summary>
        GameObject m_fishContain = new GameObject("fishContain");
        public Teach_FishContain()
        {
            m_instance = this;
        }

        /// <summary>
        /// Order matters: PreInitResource creates m_animManage and stores the edited prefabs under
        /// the same keys that InitResource then loads through Teach_GameContain.
        /// </summary>
        public void Init()
        {
            PreInitResource();
            InitResource();
        }

        /// <summary>
        /// 预先加载鱼模型用的
        /// </summary>
        private void PreInitResource()
        {
            BY_GameGlobalParam gameGlobalParam = new BY_GameGlobalParam();
            m_animManage = m_fishContain.AddComponent<Teach_FishAnimManage>();
            m_animManage.Init();

            int type = 0;
            // Types 1000, 1001 and group types are skipped. Every other prefab key is the folder
            // path plus the type number, so type 16 gives "Game/fish/prefab/16".
            var allFihsDic = BY_FishProfiles.GetAllFishAttri();
            foreach (var fish in allFihsDic)
            {
                type = fish.Value.m_iFishType;
                if (type == 1000)
                    continue;
                if (type == 1001)      //小金币鱼可以忽略不管
                {
                    continue;
                }

                if (gameGlobalParam.IsFishGroup(type))
                {
                    continue;
                }            
                
                this.AddMesh("Game/fish/prefab/" + type, type);
            }
        }

        /// <summary>
        /// Rebuilds a prefab's mesh hierarchy. The outer child named after the type is replaced by
        /// an empty object that adopts its children. The inner mesh child is then replaced by a new
        /// object whose MeshFilter holds the first animation frame and whose renderer reuses the
        /// old shared materials. The edited prefab is stored back under the same key.
        /// </summary>
        private void ChangeMesh(string key, int iFishType)
        {
            GameObject fish = null;
            GameObject meshFlip = null;
            GameObject oldMesh = null;
            MeshFilter mesh = null;
            MeshRenderer meshRenderer = null;



            fish = AssetUtil.GetAsset(AssetFlagType.Singleton, key, true) as GameObject;
            oldMesh = fish.transform.FindChild(iFishType + string.Empty).gameObject;

            meshFlip = new GameObject
            {
                name = iFishType + string.Empty
            };

            meshFlip.transform.parent = oldMesh.transform.parent;
            meshFlip.transform.localPosition = oldMesh.transform.localPosition;
            meshFlip.transform.localScale = oldMesh.transform.localScale;
            meshFlip.transform.localRotation = oldMesh.transform.localRotation;
            meshFlip.layer = oldMesh.layer;

            // Reparenting a child lowers childCount, so GetChild(0) always yields the next
            // remaining child until none are left.
            while (oldMesh.transform.childCount > 0)
            {
                oldMesh.transform.GetChild(0).gameObject.transform.parent = meshFlip.transform;
            }

            // DestroyImmediate removes the old object at once, so the FindChild call that follows
            // resolves to the new outer object rather than the old one, which a deferred Destroy
            // would leave in place until the frame ends.
            GameObject.DestroyImmediate(oldMesh);

            oldMesh = fish.transform.FindChild(iFishType + string.Empty).FindChild(iFishType + string.Empty).gameObject;

            meshFlip = new GameObject
            {
                name = iFishType + string.Empty
            };

            mesh = meshFlip.AddComponent<MeshFilter>();
            // The first entry of the vertex and normal arrays gives the starting pose;
            // RecalculateNormals below then overwrites the normals anyway.
            mesh.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
            if (BY_FishAnimManage.m_dicFishAnimData[iFishType].normals != null)
            {
                mesh.mesh.normals = BY_FishAnimManage.m_dicFishAnimData[iFishType].normals[0][0];
            }
            mesh.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
            mesh.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
            mesh.mesh.RecalculateNormals();
            meshRenderer = meshFlip.AddComponent<MeshRenderer>();
            meshRenderer.sharedMaterials = oldMesh.GetComponent<Renderer>().sharedMaterials;
            meshFlip.transform.parent = oldMesh.transform.parent;
            meshFlip.transform.localPosition = oldMesh.transform.localPosition;
            meshFlip.transform.localRotation = oldMesh.transform.localRotation;
            meshFlip.layer = oldMesh.layer;
            GameObject.DestroyImmediate(oldMesh);

            AssetUtil.SetAsset(AssetFlagType.Singleton, key, fish);
        }

        /// <summary>
        /// Writes the first animation frame into the prefab's inner MeshFilter and caches the
        /// prefab again. It returns without changes for group types, for a missing prefab, for a
        /// missing MeshFilter, or when there is no anim data.
        /// </summary>
        private void AddMesh(string key, int iFishType)
        {
            var gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            if (gameGlobalParam.IsFishGroup(iFishType))
            {
                return;
            }

            GameObject fish = AssetUtil.GetAsset(AssetFlagType.Singleton, key, true) as GameObject;

            if (fish == null)
            {
                return;
            }

            // The prefab is expected to hold a child named after the type with a grandchild of the
            // same name; for type 16 that path is "16/16".
            MeshFilter mesh = fish.transform.FindChild(iFishType + string.Empty).Find(iFishType + string.Empty).
                            GetComponent<MeshFilter>();

            if (mesh == null)
            {
                if(CPrint.isPrint)
                    Debug.LogWarning("鱼" + iFishType + "缺少MeshFilter组件");
                return;
            }

            // The type number is compared with the entry count of m_dicFishAnimData, so type 80
            // passes only when there are at least 81 entries.
            if (iFishType >= BY_FishAnimManage.m_dicFishAnimData.Count)
            {
                if (CPrint.isPrint)
                    Debug.LogWarning("鱼" + iFishType + "缺少网格动画数据");
                return;
            }

            // Any exception while copying is caught and logged, so one bad type does not stop the
            // preload loop in PreInitResource.
            try
            {
                mesh.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
                if (BY_FishAnimManage.m_dicFishAnimData[iFishType].normals != null)
                {
                    mesh.mesh.normals = BY_FishAnimManage.m_dicFishAnimData[iFishType].normals[0][0];
                }
                mesh.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
                mesh.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
                mesh.mesh.RecalculateNormals();
                AssetUtil.SetAsset(AssetFlagType.Singleton, key, fish);
            }
            catch (Exception)
            {
                Debug.LogWarning("鱼" + iFishType + "绑定网格动画数据报错");
            }
        }

        /// <summary>
        /// Pre-warms the pools. For each type it adds iNum script objects to the idle list, then
        /// borrows the same number of scene objects from Teach_GameContain and returns them all.
        /// </summary>
        private void InitResource()
        {
            BY_GameGlobalParam bydata = GDUtil.globalParams as BY_GameGlobalParam;
            int type = 0;
            int iNum = 0;
            string strKey = string.Empty;
            List<GameObject> lisInitFish = new List<GameObject>();

            var allFihsDic = BY_FishProfiles.GetAllFishAttri();

            foreach (var fish in allFihsDic)
            {
                type = fish.Value.m_iFishType;
                if (type == 1000
                        || type == BY_GameGlobalParam.FISH_YIN)     //小金币
                {
                    continue;
                }

                // Each type that is not skipped gets an idle list, even an empty one, so Update
                // can append recycled fish by type; AddFishBase adds lists for other types on
                // demand.
                m_dicIdleFishBase[type] = new List<Teach_FishBase>();
                // The later checks override the earlier ones. The default is 4 and a shoal type
                // gets 24, but a boss or group type ends at 0 even if it is also a shoal.
                iNum = 4;
                strKey = "Game/fish/prefab/" + type;
                if (bydata.IsFishShoal(type))
                {
                    iNum = 24;
                }
                if (bydata.IsFishBoss(type))
                {
                    iNum = 0;
                }
                if (bydata.IsFishGroup(type))
                {
                    iNum = 0;
                }

                for (int i = 0; i < iNum; i++)
                {
                    // The script object is pooled before the scene object is fetched. If
                    // GetGameObject returns null, the loop stops with the script object already
                    // added.
                    m_dicIdleFishBase[type].Add(GetFishClass(type));

                    GameObject fishGameObject = Teach_GameContain.Instance().GetGameObject(strKey);
                    if (fishGameObject == null)
                    {
                        break;
                    }
                    fishGameObject.transform.parent = m_fishContain.transform;
                    lisInitFish.Add(fishGameObject);
                }

                // Borrowed objects are held until the count is reached and then all handed back
                // under the same key, with true as the third argument.
                for (int i = 0; i < lisInitFish.Count; i++)
                {
                    Teach_GameContain.Instance().ReturnGameObject(strKey, lisInitFish[i], true);
                }

                lisInitFish.Clear();
            }

            BY_MeleeAttackFish.m_attackFish.Clear();
        }

        /// <summary>
        /// At a stage change, fish of types 1000, FISH_YIN and 1002 are sent off the board, and the
        /// stage-end queue is emptied.
        /// </summary>
        public void TollGate()
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                switch (m_lisFishs[i].m_iFishType)
                {
                    case 1000:
                    case BY_GameGlobalParam.FISH_YIN:
                    case 1002:
                        m_lisFishs[i].HandleOutBoard();
                        break;
                }
            }

            m_lisFishShouldOut.Clear();
        }

        /// <summary>
        /// Giant fish are sent out first; then every live fish, giant or not, is queued for faster
        /// stepping. Calling this twice before the queue empties adds each fish twice.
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

        public void Update()
        {
            FishGeneralInfo pNewFishInfo = null;

            // Every pending spawn record is drained this frame before any fish is stepped.
            while (true)
            {
                pNewFishInfo = Teach_GameContain.Instance().GetFishGeneral();
                if (pNewFishInfo == null)
                {
                    break;
                }
                Create(pNewFishInfo);
            }

            // Queued fish get six Update calls here on top of the one in the next loop, so they
            // advance seven steps per frame. A queued fish that reaches the destroy status leaves
            // this list here; the next loop still steps it and recycles it if its status is
            // destroy.
            for (int i = 0; i < m_lisFishShouldOut.Count; i++)
            {
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();
                m_lisFishShouldOut[i].Update();

                if (m_lisFishShouldOut[i].m_fishStatus == Teach_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    m_lisFishShouldOut.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that slid into slot i from
                    // being skipped.
                    i--;
                }
            }

            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishs[i].Update();

                if (m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    // Recycling: the fish goes to the end of its type's idle list and leaves the
                    // stage-end queue. A giant fish also sends REMOVE_GAINT_FISH with its type and
                    // m_strFishChildKey, mirroring ADD_GAINT_FISH in AddFishBase.
                    m_dicIdleFishBase[m_lisFishs[i].m_iFishType].Add(m_lisFishs[i]);
                    m_lisFishShouldOut.Remove(m_lisFishs[i]);
                    if (m_lisFishs[i].m_bGaintFish)
                    {
                        InsideMsgUtil.SendInsideMsg(REMOVE_GAINT_FISH, m_lisFishs[i].m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    m_lisFishs.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 恢复所有鱼的状态
        /// </summary>
        public void RestoreAllFishStatus()
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishs[i].RestoreFishStatus();
            }
        }

        public void FishDead(int iMainID, int iSubID, int iFishType, int iExtraMoney, bool bDoubleMatchScore = false, int iDeadDelay = 0)
        {
            // bNotFound is true while the fish is still unfound.
            bool bNotFound = true;
            // Only the first fish whose main and sub IDs both match is killed, with the extra
            // money and the delay passed to Dead.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].Dead(true, iExtraMoney, iDeadDelay);
                    bNotFound = false;
                    break;
                }
            }

            if (bNotFound)
            {
                // With no match, the gold is worked out from the type: (base gold + iExtraMoney) ×
                // last bet, using the tax-free base when m_bIsLastFreeTax is set. For example,
                // base 10, extra 5 and bet 3 give 45.
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                int iFishFinalGet = 0;
                if (tableItem.m_bIsLastFreeTax)
                {
                    iFishFinalGet = (BY_FishProfiles.GetFishGoldNumWithoutTax(iFishType) + iExtraMoney) * tableItem.m_iLastBetValue;
                }
                else
                {
                    iFishFinalGet = (BY_FishProfiles.GetFishGoldNum(iFishType) + iExtraMoney) * tableItem.m_iLastBetValue;
                }
            }
        }

        public void FishCall(int iMainID, int iSubID)
        {
        }

        /// <summary>
        /// Linear search that returns the first fish with both IDs equal, or null when none
        /// matches.
        /// </summary>
        public Teach_FishBase GetFishById(int iMainID, int iSubID)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    return m_lisFishs[i];
                }
            }

            return null;
        }


        public void FishAttack(LogicFishShotInfo logicFishShotInfo)
        {
        }

        public void AddSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            // Only the first match gets the status; if nothing matches, an error is logged.
            CPrint.printWarning(TAG + "AddSpeStatus() 加鱼的特殊状态，iMainId=" + iMainID + "，iSubId=" + iSubID + "，speStatus=" + speStatus);
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].AddSpeStatus(speStatus);
                    return;
                }
            }
            CPrint.printError(TAG + "加鱼的特殊状态 no search");
        }

        public void RemoveSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            // Unlike AddSpeStatus, every fish with the ID pair is updated, and a miss is silent.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].RemoveSpeStatus(speStatus);
                }
            }
        }

        /// <summary>
        /// 鱼BOSS 告诉鱼说话做动作的时候说话做动作完毕了 回调
        /// </summary>
        /// <param name="iMainID"></param>
        /// <param name="iSubID"></param>
        public void SpeakFinal(int iMainID, int iSubID)
        {
            // Forwards the finished-speech callback to every fish with the ID pair, treating each
            // as a Teach_BossFish.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    (m_lisFishs[i] as Teach_BossFish).HandleBossSpeakFinal();
                }
            }
        }

        private void Create(FishGeneralInfo generalInfo)
        {
            // FISH_YIN records make no fish. Any other record is turned into a fish and then given
            // back to Teach_GameContain for reuse.
            if (generalInfo.iFishType == BY_GameGlobalParam.FISH_YIN)
            {
                return;
            }
            AddFishBase(generalInfo);
            Teach_GameContain.Instance().ReturnFishGeneral(generalInfo);
        }

        private void AddFishBase(FishGeneralInfo generalInfo)
        {
            if (!m_dicIdleFishBase.ContainsKey(generalInfo.iFishType))
            {
                m_dicIdleFishBase[generalInfo.iFishType] = new List<Teach_FishBase>();
            }

            Teach_FishBase fish = null;

            // The oldest idle object of this type is reused when there is one; otherwise
            // GetFishClass builds a new one.
            if (m_dicIdleFishBase[generalInfo.iFishType].Count > 0)
            {
                fish = m_dicIdleFishBase[generalInfo.iFishType][0];
                m_dicIdleFishBase[generalInfo.iFishType].RemoveAt(0);
            }
            else
            {
                fish = GetFishClass(generalInfo.iFishType);
            }

            // If SetFishInfo rejects the record, the body object is destroyed and the script
            // object goes back to the idle list, so no live fish is added.
            if (!fish.SetFishInfo(generalInfo))
            {
                UnityEngine.Object.Destroy(fish.m_pFishBodyInfo);
                m_dicIdleFishBase[generalInfo.iFishType].Add(fish);
                return;
            }

            // Live bodies are parented under the same root as the pooled ones.
            fish.m_pFishBodyInfo.transform.parent = m_fishContain.transform;
           
            m_lisFishs.Add(fish);

            if (fish.m_bGaintFish)
            {
                InsideMsgUtil.SendInsideMsg(ADD_GAINT_FISH, generalInfo.iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        public Teach_FishBase GetFishClass(int iFishType)
        {
            Teach_FishBase fish = null;
            var globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            // The group and egg checks come before the switch, so those types get Teach_GroupFish
            // or Teach_Egg even if their number also appears in a case below. Unlisted types get
            // the plain Teach_FishBase.
            if (globalParam.IsFishGroup(iFishType))
            {
                fish = new Teach_GroupFish();
                return fish;
            }
            else if (globalParam.IsFishEgg(iFishType))
            {
                fish = new Teach_Egg();
                return fish;
            }

            switch (iFishType)
            {
                case 69:
                case 70:
                case 71:
                    fish = new Teach_GoldFish();
                    break;
                case BY_GameGlobalParam.FISH_HELMET:                          //铠甲   42
                    fish = new Teach_Helmet();
                    break;
                case BY_GameGlobalParam.FISH_POSION:                          //眼镜、毒感鱼 16
                case 86:
                case 87:
                case 54:
                    fish = new Teach_Octopus(); 
                    break;
                case BY_GameGlobalParam.FISH_ALL_BOMB:                        //全屏炸弹鱼  29
                    fish = new Teach_AllScreenBomb();
                    break;
                case 27:                                                      //麻痹鱼
                    fish = new Teach_NumbFish();
                    break;
                default:
                    fish = new Teach_FishBase();
                    break;
            }
            return fish;
        }

        private int GetFishLayer(int iFishType)
        {
            // Returns the type's configured layer, or 1 when the type has no attribute record.
            FishAttribute fishItem = BY_FishProfiles.GetFishAttri(iFishType);
            if (fishItem == null)
            {
                return 1;
            }
            return fishItem.m_iLayer;
        }
    }
}
