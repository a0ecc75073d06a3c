/*
 * Holds the live fish of the miner game, builds them for each game mode, and carries out area
 * effects and removals on them. Level or network data goes into InitFishData, which clears the old
 * fish and then places obstacles before common fish, because common-fish paths are worked out
 * around the obstacles already in lisFishs. Later spawns come through AddFish, AppearFishRule and
 * DoubleAddFish. Mine, sonar and removal calls take fish out by m_iMainID, and ResetFishLocus
 * re-plans common-fish paths when an obstacle disappears. Every fish body is parented under
 * Obj_FishNode, and lisFishs doubles as the lock object for the methods that lock.
 */
namespace Happy_BuYu.Miner
{
    using Game;
    using GlobalVO;
    using Sdk;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Owns the fish list and the scene node for one game. The constructor must run before Init,
    /// because Init adds its component to Obj_FishNode.
    /// </summary>
    public class BY_MinerFishManage
    {
        /// <summary>
        /// Static, so every instance shares the last animation manager that Init created.
        /// </summary>
        public static BY_FishAnimManage m_animManage;
        /// <summary>
        /// Parent GameObject of every fish body. CleanAllData destroys it together with the fish
        /// under it.
        /// </summary>
        public GameObject Obj_FishNode;
        private const string TAG = "BY_MinerFishManage ";
        /// <summary>
        /// Live fish of every breed (common, obstacle, special). Id lookups, area tests and path
        /// planning all scan this list, and several methods lock on it. It is null after
        /// CleanAllData.
        /// </summary>
        public List<BY_MinerFishBase> lisFishs = new List<BY_MinerFishBase>();
        /// <summary>
        /// Static id counter shared by all instances. It is incremented before each use, so locally
        /// generated ids start at 1 and stay positive, which RemoveFishById requires.
        /// </summary>
        public static int fishIndex;
        private static BY_MinerFishManage self = null;

        /// <summary>
        /// A new instance has no node yet, so this check always creates Obj_FishNode.
        /// </summary>
        public BY_MinerFishManage()
        {
            if (this.Obj_FishNode == null)
            {
                this.Obj_FishNode = new GameObject("Obj_FishNode");
            }
        }

        /// <summary>
        /// Spawns one common fish from table number excelNo at v3_Position on swimLayer. It is
        /// added hidden and appears after a delay.
        /// </summary>
        public void AddFish(int excelNo, Vector3 v3_Position, byte swimLayer)
        {
            lock (this.lisFishs)
            {
                MinerFishData pData = BY_GoldenMinerData.GetFishBaseDataByNum(excelNo);
                BY_MinerCommonFish fish = new BY_MinerCommonFish();
                // The id is taken before SetFishData, so a failed spawn still uses up one id.
                fishIndex++;
                fish.m_iMainID = fishIndex;
                // Random.Range with int arguments excludes the maximum, so the direction is 1 or
                // 2.
                fish.direction = (BY_MinerFishBase.TYPE_Direction) UnityEngine.Random.Range(1, 3);
                fish.startPos_2D = v3_Position;
                // When the data cannot be applied, the body is destroyed and nothing is added to
                // the list.
                if (!fish.SetFishData(pData))
                {
                    UnityEngine.Object.Destroy(fish.m_pFishBodyInfo);
                    return;
                }
                fish.swimLayer = swimLayer;
                // The path is planned around the obstacles that are currently standing, including
                // special obstacles and frozen ones.
                BY_MinerFishBase[] fishCountByBreed = this.GetFishCountByBreed(BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish);
                fish.locusPosition = fish.FindLocusPoint(fishCountByBreed, fish.startPos_2D);
                // The first path point becomes the start position.
                fish.v3_InitPos = fish.locusPosition[0];
                fish.delayLoadTime = 1f;
                // The body is parked far off-screen at x = 10000 while delayLoadTime is running,
                // so it is not visible before it spawns.
                fish.m_pFishBodyInfo.transform.position = Tools.GetVector3(10000f, 0f, 0f);
                fish.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                this.lisFishs.Add(fish);
                // Adds one under the "25" key, which InitComFish also feeds.
                BY_MinerParamRecord.CreateInstance().DicAddCount("25", 1);
            }
        }

        /// <summary>
        /// Explodes the area around minerFish. Common fish and non-torpedo obstacles inside the
        /// circle die. Torpedo obstacles inside it chain into their own explosion with the same
        /// radius. minerFish itself is removed from the list.
        /// </summary>
        public void AddFishMineEffect(BY_MinerFishBase minerFish, float radius)
        {
            if ((minerFish != null) && (minerFish.m_pFishBodyInfo != null))
            {
                // The test runs in screen space: the fish's world position goes through the 3D
                // camera, and its collision shape is checked against a circle around that point.
                Vector3 screenPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(minerFish.m_pFishBodyInfo.transform.position);
                CollisionPoint xPoint = new CollisionPoint();
                xPoint.x = (int) screenPos.x;
                xPoint.y = (int) screenPos.y;
                // The radius is scaled by w_Screen / 1200, multiplying before the integer divide.
                // For example, radius 300 with w_Screen 1920 gives 300 * 1920 / 1200 = 480 pixels.
                int screenRadius = ((int) radius) * BY_GlobalData.w_Screen / 0x4b0;
                List<BY_FishBase> fishBaseLstA = new List<BY_FishBase>();
                List<BY_FishBase> torpedoFishes = new List<BY_FishBase>();
                for (int i = 0; i < this.lisFishs.Count; i++)
                {
                    if ((this.lisFishs[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish) && BY_FishCollision.PtInCircle(this.lisFishs[i].GetCollision(), xPoint, screenRadius))
                    {
                        fishBaseLstA.Add(this.lisFishs[i]);
                        continue;
                    }
                    // The exploding fish is skipped by id, so an obstacle never counts itself as a
                    // target.
                    if (((this.lisFishs[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish) && (this.lisFishs[i].m_iMainID != minerFish.m_iMainID)) && BY_FishCollision.PtInCircle(this.lisFishs[i].GetCollision(), xPoint, screenRadius))
                    {
                        BY_MinerObstacleFish fish = (BY_MinerObstacleFish) this.lisFishs[i];
                        bool isTorpedo = false;
                        BY_MinerPropGoods propGoods = fish.propGoods;
                        // Only obstacles carrying a meet-use torpedo prop with a live effect chain
                        // the explosion. Any other obstacle in range is simply killed.
                        if (((propGoods != null) && (propGoods.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_MEETUSE)) && ((propGoods.m_GoodsEffect != null) && (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TORPEDO)))
                        {
                            isTorpedo = true;
                            // A copy of the child effect is placed where the obstacle is. Each
                            // further torpedo in this pass waits 0.2 s longer: the first waits 0.2
                            // s and the third 0.6 s. Each copy is destroyed 1 s after its own
                            // delay.
                            GameObject deadEffect = fish.m_pFishBodyInfo.transform.FindChild("eff_dead_933").gameObject;
                            GameObject blastEffect = Tools.Instantiate(deadEffect, fish.m_pFishBodyInfo.transform.parent, fish.m_pFishBodyInfo.transform.position, fish.m_pFishBodyInfo.transform.localScale);
                            blastEffect.SetActive(true);
                            torpedoFishes.Add(this.lisFishs[i]);
                            Delay delay = blastEffect.AddComponent<Delay>();
                            delay.delayTime = torpedoFishes.Count * 0.2f;
                            UnityEngine.Object.Destroy(blastEffect, 1f + (torpedoFishes.Count * 0.2f));
                        }
                        if (!isTorpedo)
                        {
                            fishBaseLstA.Add(this.lisFishs[i]);
                        }
                    }
                }
                // The source fish is removed before any chain step. The recursive calls therefore
                // cannot find it again and explode it a second time.
                this.RemoveFishById(minerFish.m_iMainID, false);
                // Each victim is looked up by id in the current list before HandExplodeDeath, so
                // only fish still present get the death call.
                for (int j = 0; j < fishBaseLstA.Count; j++)
                {
                    for (int k = 0; k < this.lisFishs.Count; k++)
                    {
                        if (fishBaseLstA[j].m_iMainID == this.lisFishs[k].m_iMainID)
                        {
                            this.lisFishs[k].HandExplodeDeath();
                            break;
                        }
                    }
                }
                fishBaseLstA.Clear();
                fishBaseLstA = null;
                // Each torpedo fish becomes the centre of a new explosion. That call removes it
                // from lisFishs, and then it is dropped from the pending list by id.
                while ((torpedoFishes != null) && (torpedoFishes.Count > 0))
                {
                    this.AddFishMineEffect((BY_MinerFishBase) torpedoFishes[0], radius);
                    torpedoFishes = this.RemoveFishByList(torpedoFishes, torpedoFishes[0].m_iMainID);
                }
            }
        }

        /// <summary>
        /// Puts every fish, of any breed, into the frozen state.
        /// </summary>
        public void AddFreeze()
        {
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                this.lisFishs[i].HandleAddFreezeStatus();
            }
        }

        /// <summary>
        /// Works like AddFishMineEffect but hits only common fish and has no chaining. Fish inside
        /// the circle are removed directly by id, with no explosion death call, and minerFish is
        /// removed too.
        /// </summary>
        public void AddSonarEffect(BY_MinerFishBase minerFish, float radius)
        {
            if ((minerFish != null) && (minerFish.m_pFishBodyInfo != null))
            {
                Vector3 screenPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(minerFish.m_pFishBodyInfo.transform.position);
                CollisionPoint xPoint = new CollisionPoint();
                xPoint.x = (int) screenPos.x;
                xPoint.y = (int) screenPos.y;
                // Same screen-space radius scaling as the mine effect: radius times w_Screen
                // divided by 1200.
                int screenRadius = ((int) radius) * BY_GlobalData.w_Screen / 0x4b0;
                List<BY_FishBase> fishBaseLstA = new List<BY_FishBase>();
                for (int i = 0; i < this.lisFishs.Count; i++)
                {
                    if ((this.lisFishs[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish) && BY_FishCollision.PtInCircle(this.lisFishs[i].GetCollision(), xPoint, screenRadius))
                    {
                        fishBaseLstA.Add(this.lisFishs[i]);
                    }
                }
                this.RemoveFishById(minerFish.m_iMainID, false);
                for (int j = 0; j < fishBaseLstA.Count; j++)
                {
                    for (int k = 0; k < this.lisFishs.Count; k++)
                    {
                        if (fishBaseLstA[j].m_iMainID == this.lisFishs[k].m_iMainID)
                        {
                            // findLocus is false, so removing these fish never re-plans the other
                            // paths.
                            this.RemoveFishById(this.lisFishs[k].m_iMainID, false);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops entries whose m_iMainID equals fishMainId and returns the same list object, or
        /// null if null was passed. AddFishMineEffect uses it to pop the torpedo it just handled.
        /// </summary>
        public List<BY_FishBase> RemoveFishByList(List<BY_FishBase> listFishs, int fishMainId)
        {
            if (listFishs != null)
            {
                for (int i = 0; i < listFishs.Count; i++)
                {
                    if (fishMainId == listFishs[i].m_iMainID)
                    {
                        listFishs.RemoveAt(i);
                    }
                }
            }
            return listFishs;
        }

        /// <summary>
        /// Clears the frozen state on every fish.
        /// </summary>
        public void RemoveFreeze()
        {
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                this.lisFishs[i].HandleRemoveFreezeStatus();
            }
        }

        /// <summary>
        /// Fills a free swim layer with a new fish after one has left. It only acts when both
        /// numbers are non-negative, the game is not won, the mode is Common, and the current level
        /// has fillFish == 1.
        /// </summary>
        public void AppearFishRule(int fishType, int excelNo)
        {
            if ((fishType >= 0) && (excelNo >= 0))
            {
                if (BY_MinerGame.GetInstance().GetGameState() != BY_MinerGame.GameState.GAME_VICTORY)
                {
                    if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Common_TYPE)
                    {
                        if ((UI_MinerModeSelect.self.levelManage.curLevel != null) && (UI_MinerModeSelect.self.levelManage.curLevel.fillFish == 1))
                        {
                            int fishCountByType = 0;
                            byte[] swimLayerArr = null;
                            // Collects the distinct layers in use and counts the fish of fishType
                            // in the same pass.
                            for (int i = 0; i < this.lisFishs.Count; i++)
                            {
                                if (!Tools.intArrContain(swimLayerArr, this.lisFishs[i].swimLayer))
                                {
                                    swimLayerArr = Tools.addToByteArr(swimLayerArr, this.lisFishs[i].swimLayer);
                                }
                                if (fishType == this.lisFishs[i].m_iFishType)
                                {
                                    fishCountByType++;
                                }
                            }
                            byte[] swimLayerIndexArr = null;
                            // The candidate layers are 3 through 19. For example, if layers 3 and
                            // 5 are occupied, the free list is 4, 6, 7, …, 19, which is 15
                            // entries. If every layer is occupied the array stays null and nothing
                            // spawns.
                            for (int j = 3; j < 20; j++)
                            {
                                bool isLayerFree = true;
                                if (swimLayerArr != null)
                                {
                                    for (int n = 0; n < swimLayerArr.Length; n++)
                                    {
                                        if (swimLayerArr[n] == j)
                                        {
                                            isLayerFree = false;
                                            break;
                                        }
                                    }
                                }
                                if (isLayerFree)
                                {
                                    swimLayerIndexArr = Tools.addToByteArr(swimLayerIndexArr, (byte) j);
                                }
                            }
                            if (swimLayerIndexArr != null)
                            {
                                int index = UnityEngine.Random.Range(0, swimLayerIndexArr.Length);
                                Vector3 spawnPos = BY_GoldenMinerData.GetLocusPosition(swimLayerIndexArr[index]);
                                bool isAdded = false;
                                // A target fish type is spawned again only while its live count is
                                // below the level's upperValue. For example, with upperValue 3 and
                                // 2 alive it spawns, and with 3 alive it falls through to the next
                                // branch.
                                if (((UI_GoldenMiner) UI_MinerBase.GetInstance()).IsTargetFish(fishType))
                                {
                                    if (UI_MinerModeSelect.self.levelManage.curLevel.upperValue > fishCountByType)
                                    {
                                        isAdded = true;
                                        this.AddFish(excelNo, spawnPos, swimLayerIndexArr[index]);
                                    }
                                }
                                if (!isAdded)
                                {
                                    // Otherwise the first common fish in the list that is not a
                                    // target type is copied by its fishNum. If there is no such
                                    // fish, nothing spawns.
                                    for (int k = 0; k < this.lisFishs.Count; k++)
                                    {
                                        if ((this.lisFishs[k].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish) && !((UI_GoldenMiner) UI_MinerBase.GetInstance()).IsTargetFish(this.lisFishs[k].m_iFishType))
                                        {
                                            BY_MinerCommonFish fish = (BY_MinerCommonFish) this.lisFishs[k];
                                            this.AddFish(fish.fishNum, spawnPos, swimLayerIndexArr[index]);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the node and every fish body under it, then sets the list to null. Any later
        /// call that touches lisFishs will throw.
        /// </summary>
        public void CleanAllData()
        {
            UnityEngine.Object.Destroy(this.Obj_FishNode);
            this.Obj_FishNode = null;
            this.lisFishs.Clear();
            this.lisFishs = null;
        }

        /// <summary>
        /// index goes up and back down, so it stays 0. Each pass removes the fish at the head of
        /// the list through RemoveFishById, until the list is empty.
        /// </summary>
        public void DestroyMinerFish()
        {
            int index = 0;
            while (index < this.lisFishs.Count)
            {
                this.RemoveFishById(this.lisFishs[index].m_iMainID, false);
                index++;
                index--;
            }
            // Clears anything left once the loop ends.
            this.lisFishs.Clear();
        }

        /// <summary>
        /// Returns the static self field.
        /// </summary>
        public static BY_MinerFishManage GetInstance()
        {
            return self;
        }

        /// <summary>
        /// Counts the live fish whose m_iFishType equals fishType, whatever their status.
        /// </summary>
        public int GetFishCountByType(int fishType)
        {
            int count = 0;
            byte[] swimLayerArr = null;
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                if (!Tools.intArrContain(swimLayerArr, this.lisFishs[i].swimLayer))
                {
                    swimLayerArr = Tools.addToByteArr(swimLayerArr, this.lisFishs[i].swimLayer);
                }
                if (fishType == this.lisFishs[i].m_iFishType)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the fish of a breed that are in Normal or Freeze status, or null when none
        /// match. Asking for ObstacleFish also returns SpecialObstacles, so path planning avoids
        /// both.
        /// </summary>
        public BY_MinerFishBase[] GetFishCountByBreed(BY_MinerFishBase.TYPE_MinerFishBreed fishBreed)
        {
            BY_MinerFishBase[] baseArray = null;
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                if ((fishBreed == this.lisFishs[i].fishBreed) || ((fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish) && (this.lisFishs[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialObstacles)))
                {
                    if ((this.lisFishs[i].m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Normal_STATUS) || (this.lisFishs[i].m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Freeze_STATUS))
                    {
                        baseArray = ext<BY_MinerFishBase>.AddOrMake(baseArray, this.lisFishs[i]);
                    }
                }
            }
            return baseArray;
        }

        /// <summary>
        /// Returns the Normal or frozen fish on one swim layer, or null if there are none.
        /// </summary>
        public BY_MinerFishBase[] GetFishByLayer(byte layer)
        {
            BY_MinerFishBase[] baseArray = null;
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                if (layer == this.lisFishs[i].swimLayer)
                {
                    if ((this.lisFishs[i].m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Normal_STATUS) || (this.lisFishs[i].m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Freeze_STATUS))
                    {
                        baseArray = ext<BY_MinerFishBase>.AddOrMake(baseArray, this.lisFishs[i]);
                    }
                }
            }
            return baseArray;
        }

        /// <summary>
        /// Linear search by id. Returns the first match or null.
        /// </summary>
        public BY_MinerFishBase GetFishByMainId(int fishMainId)
        {
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                if (fishMainId == this.lisFishs[i].m_iMainID)
                {
                    return this.lisFishs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Must follow the constructor, since it attaches the animation manager to Obj_FishNode. It
        /// overwrites the shared static m_animManage.
        /// </summary>
        public void Init()
        {
            m_animManage = this.Obj_FishNode.AddComponent<BY_FishAnimManage>();
            m_animManage.Init();
        }

        /// <summary>
        /// Rebuilds the fish for a round. The existing fish are always cleared first, so a null or
        /// invalid level still leaves the list empty. objEx must be a BY_MinerLevelBase in Common
        /// mode and an int[][][] in Double mode. Any other type throws at the cast.
        /// </summary>
        public void InitFishData(BY_MinerGame.MinerGameModel gameModel, object objEx = null)
        {
            this.DestroyMinerFish();
            BY_MinerObstacleFish[] p_ObstacleData = null;
            if (gameModel == BY_MinerGame.MinerGameModel.MODEL_Common_TYPE)
            {
                BY_MinerLevelBase minerLevel = (BY_MinerLevelBase) objEx;
                if (minerLevel == null)
                {
                    return;
                }
                // Obstacles are created first so that the common-fish paths can route around them.
                p_ObstacleData = this.InitObstacle(minerLevel);
                this.InitComFish(minerLevel.levelFishArr, minerLevel.fishTrackNumArr, minerLevel.fishDirection, p_ObstacleData, minerLevel.levelNum);
            }
            else if (gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                // The first slice holds obstacle rows of the form [mainId, obstacle number]. The
                // second holds fish rows of the form [mainId, data number, point number].
                int[][][] numArray = (int[][][]) objEx;
                int[][] obstacleDataArr = numArray[0];
                int[][] fishDataArr = numArray[1];
                p_ObstacleData = this.InitObstacle(obstacleDataArr);
                this.InitComFish(fishDataArr, p_ObstacleData, true, 1);
                return;
            }
            else if (gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
                // Multiplayer mode uses these fixed rows, in the same row shapes as Double mode.
                int[][] numArray3 = new int[][] { new int[] { 1, 0x15, 0xcc }, new int[] { 2, 8, 1 }, new int[] { 3, 0x45, 0x65 } };
                int[][] numArray4 = new int[][] { new int[] { 4, 3 }, new int[] { 5, 1 } };
                p_ObstacleData = this.InitObstacle(numArray4);
                this.InitComFish(numArray3, p_ObstacleData, true, 1);
            }
        }

        /// <summary>
        /// Places the obstacles of a Common level. For each area i it draws obstacleAreaCountArr[i]
        /// entries at random from obstacleAreaArr[i] without repeats. On a level's first open it
        /// then adds every obstacle in firstAppearObstacle. It returns the placed obstacles, or
        /// null if none were placed.
        /// </summary>
        private BY_MinerObstacleFish[] InitObstacle(BY_MinerLevelBase minerLevel)
        {
            BY_MinerObstacleFish[] fishArray = null;
            lock (this.lisFishs)
            {
                int[] area = null;
                int obstacleCount = 0;
                int treasureBoxCount = 0;
                for (int i = 0; i < minerLevel.obstacleAreaArr.Length; i++)
                {
                    area = minerLevel.obstacleAreaArr[i];
                    for (int j = 0; j < minerLevel.obstacleAreaCountArr[i]; j++)
                    {
                        // The drawn entry is removed only after a successful setup, so a failed
                        // entry can be drawn again. For example, if an area holds three entries
                        // and the count is 2, two different entries are placed.
                        int index = UnityEngine.Random.Range(0, area.Length);
                        MinerObstacleData pData = BY_GoldenMinerData.GetObstacleDataByNum(area[index]);
                        BY_MinerObstacleFish item = new BY_MinerObstacleFish();
                        if (!item.SetObstacleFishData(pData))
                        {
                            UnityEngine.Object.Destroy(item.m_pFishBodyInfo);
                            continue;
                        }
                        fishIndex++;
                        item.m_iMainID = fishIndex;
                        area = Tools.removeOneFromIntArr(area, index);
                        fishArray = ext<BY_MinerObstacleFish>.AddOrMake(fishArray, item);
                        item.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                        item.m_pFishBodyInfo.transform.position = pData.v3_startPos;
                        this.lisFishs.Add(item);
                        obstacleCount++;
                        BY_MinerPropGoods propGoods = item.propGoods;
                        // Counts the obstacles carrying a treasure-box prop with a live effect,
                        // for the "26" record.
                        if (((propGoods != null) && (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX)) && (propGoods.m_GoodsEffect != null))
                        {
                            treasureBoxCount++;
                        }
                    }
                }
                if ((minerLevel.firstOpen && minerLevel.firstAppearObstacle != null) && (minerLevel.firstAppearObstacle.Length > 0))
                {
                    for (int k = 0; k < minerLevel.firstAppearObstacle.Length; k++)
                    {
                        MinerObstacleData pData = BY_GoldenMinerData.GetObstacleDataByNum(minerLevel.firstAppearObstacle[k]);
                        BY_MinerObstacleFish item = new BY_MinerObstacleFish();
                        if (!item.SetObstacleFishData(pData))
                        {
                            UnityEngine.Object.Destroy(item.m_pFishBodyInfo);
                            continue;
                        }
                        fishIndex++;
                        item.m_iMainID = fishIndex;
                        fishArray = ext<BY_MinerObstacleFish>.AddOrMake(fishArray, item);
                        item.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                        item.m_pFishBodyInfo.transform.position = pData.v3_startPos;
                        this.lisFishs.Add(item);
                        obstacleCount++;
                        BY_MinerPropGoods propGoods = item.propGoods;
                        if (((propGoods != null) && (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX)) && (propGoods.m_GoodsEffect != null))
                        {
                            treasureBoxCount++;
                        }
                    }
                }
                // Records the totals for this level: all obstacles placed under "24" and treasure
                // boxes under "26".
                BY_MinerParamRecord.CreateInstance().DicAddCount("24", obstacleCount);
                BY_MinerParamRecord.CreateInstance().DicAddCount("26", treasureBoxCount);
            }
            return fishArray;
        }

        /// <summary>
        /// Places obstacles for Double or Multiplayer mode. Each row's [0] is used directly as the
        /// id, so fishIndex is not advanced, and [1] selects the obstacle data. Rows whose setup
        /// fails are skipped.
        /// </summary>
        private BY_MinerObstacleFish[] InitObstacle(int[][] p_ObstacleData)
        {
            BY_MinerObstacleFish[] fishArray = null;
            if (p_ObstacleData == null)
            {
                return fishArray;
            }
            lock (this.lisFishs)
            {
                for (int i = 0; i < p_ObstacleData.Length; i++)
                {
                    MinerDoubleObstacleData pData = BY_MinerDoubleData.GetObstacleDataByNum(p_ObstacleData[i][1]);
                    BY_MinerObstacleFish item = new BY_MinerObstacleFish();
                    if (!item.SetObstacleFishData(pData))
                    {
                        UnityEngine.Object.Destroy(item.m_pFishBodyInfo);
                        continue;
                    }
                    item.m_iMainID = p_ObstacleData[i][0];
                    fishArray = ext<BY_MinerObstacleFish>.AddOrMake(fishArray, item);
                    item.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                    item.m_pFishBodyInfo.transform.position = pData.v3_startPos;
                    this.lisFishs.Add(item);
                }
            }
            return fishArray;
        }

        /// <summary>
        /// Spawns the common fish of a Common level. Each fishDataArr row is [fish number, count].
        /// fishTrackArr[i] and fishDirectionArr[i] are parallel arrays of track numbers and
        /// directions for that row.
        /// </summary>
        private void InitComFish(int[][] fishDataArr, int[][] fishTrackArr, byte[][] fishDirectionArr, BY_MinerObstacleFish[] obstacleFishArr = null, int levelNum = 0)
        {
            if (((fishDataArr != null) && (fishTrackArr != null)) && (fishDirectionArr != null))
            {
                int[] trackArr = null;
                byte[] locusArr = null;
                lock (this.lisFishs)
                {
                    // Records the number of fish rows, not the total fish count, under "25".
                    BY_MinerParamRecord.CreateInstance().DicAddCount("25", fishDataArr.Length);
                    for (int i = 0; i < fishDataArr.Length; i++)
                    {
                        MinerFishData pData = BY_GoldenMinerData.GetFishBaseDataByNum(fishDataArr[i][0]);
                        trackArr = fishTrackArr[i];
                        locusArr = fishDirectionArr[i];
                        for (int j = 0; j < fishDataArr[i][1]; j++)
                        {
                            BY_MinerCommonFish item = new BY_MinerCommonFish();
                            // A random track slot is taken, and the same index is removed from
                            // both arrays so they stay aligned and no track repeats within a row.
                            // A row's count must not exceed its track count.
                            int index = UnityEngine.Random.Range(0, trackArr.Length);
                            fishIndex++;
                            item.m_iMainID = fishIndex;
                            item.locusNum = trackArr[index];
                            item.direction = (BY_MinerFishBase.TYPE_Direction) locusArr[index];
                            trackArr = Tools.removeOneFromIntArr(trackArr, index);
                            locusArr = ext<byte>.RemoveFromArrByIndex(locusArr, index);
                            // A failed setup returns from the whole method, so the remaining fish
                            // of every row are not created.
                            if (!item.SetFishData(pData))
                            {
                                UnityEngine.Object.Destroy(item.m_pFishBodyInfo);
                                return;
                            }
                            // In level 1 of Common mode, the fish starting at (209, -39) has its
                            // list position saved for the tutorial. Count is read before the Add,
                            // so it equals the index the fish will get.
                            if (((levelNum == 1) && (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Common_TYPE)) && ((item.startPos_2D.x == 209f) && (item.startPos_2D.y == -39f)))
                            {
                                UI_MinerTeach.fishIndex = this.lisFishs.Count;
                            }
                            item.locusPosition = item.FindLocusPoint(obstacleFishArr, item.startPos_2D);
                            // These fish are placed at once. Unlike AddFish, there is no
                            // off-screen delay.
                            item.ResetPosition(true);
                            item.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                            this.lisFishs.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the rows of Double or Multiplayer mode. Each row is [mainId, data number, point
        /// number]. fishBreed selects the class: 4 for special obstacles, 1 for common fish, 3 for
        /// double special fish. Any other value makes the method return without adding anything.
        /// </summary>
        private void InitComFish(int[][] fishDataArr, BY_MinerFishBase[] obstacleFishArr = null, bool isFirst = false, byte fishBreed = 1)
        {
            if (fishDataArr != null)
            {
                lock (this.lisFishs)
                {
                    byte hierarchy = 0;
                    for (int i = 0; i < fishDataArr.Length; i++)
                    {
                        BY_MinerFishBase fish = null;
                        if (fishBreed == 4)
                        {
                            MinerDoubleSpecialObstaclesData pData = BY_MinerDoubleData.GetSpecialObstaclesByNum(fishDataArr[i][1]);
                            fish = new BY_MinerSpecialObstacles();
                            fish.m_iMainID = fishDataArr[i][0];
                            fish.locusNum = fishDataArr[i][2];
                            MinerDoubleFishPointData pointData = BY_MinerDoubleData.GetFishPointDataByNum(fishDataArr[i][2]);
                            fish.direction = (BY_MinerFishBase.TYPE_Direction) pointData.direction;
                            // Only the hierarchy of the last special obstacle is kept, and it is
                            // passed to ResetFishLocus after the loop.
                            hierarchy = (byte) pointData.hierarchy;
                            if (!((BY_MinerSpecialObstacles) fish).SetObstacleFishData(pData, pointData))
                            {
                                UnityEngine.Object.Destroy(fish.m_pFishBodyInfo);
                                // Any failed setup ends the method, which also skips the re-plan
                                // at the end.
                                return;
                            }
                        }
                        else
                        {
                            MinerDoubleFishData fishData = BY_MinerDoubleData.GetFishBaseDataByNum(fishDataArr[i][1]);
                            if (fishBreed == 1)
                            {
                                fish = new BY_MinerCommonFish();
                            }
                            else if (fishBreed == 3)
                            {
                                fish = new BY_MinerDoubleSpecialFish();
                            }
                            if (fish == null)
                            {
                                return;
                            }
                            fish.m_iMainID = fishDataArr[i][0];
                            fish.locusNum = fishDataArr[i][2];
                            MinerDoubleFishPointData pointData = BY_MinerDoubleData.GetFishPointDataByNum(fishDataArr[i][2]);
                            fish.direction = (BY_MinerFishBase.TYPE_Direction) pointData.direction;
                            if (!fish.SetFishData(fishData, pointData))
                            {
                                UnityEngine.Object.Destroy(fish.m_pFishBodyInfo);
                                return;
                            }
                            if (fishBreed == 3)
                            {
                                // Breed 3 fish swim straight to the mirror of their start across x
                                // = 0, pushed past it by the border distance. For example, with x
                                // = 5 and a border distance times scale of 2, the target is -7.
                                // With x = -5, the target is 7.
                                if (fish.v3_InitPos.x > 0f)
                                {
                                    fish.locusPosition = new Vector3[] { Tools.GetVector3(-fish.v3_InitPos.x - (BY_MinerDoubleData.specialBorderDistance * BY_GoldenMinerData.CHANGE_SCALE), fish.v3_InitPos.y, 0f) };
                                }
                                else
                                {
                                    fish.locusPosition = new Vector3[] { Tools.GetVector3(-fish.v3_InitPos.x + (BY_MinerDoubleData.specialBorderDistance * BY_GoldenMinerData.CHANGE_SCALE), fish.v3_InitPos.y, 0f) };
                                }
                            }
                            else
                            {
                                fish.locusPosition = fish.FindLocusPoint(obstacleFishArr, fish.startPos_2D);
                            }
                            fish.ResetPosition(true);
                            // Fish added after the first load wait one second, parked off-screen
                            // at x = 10000, before they appear.
                            if (!isFirst)
                            {
                                fish.delayLoadTime = 1f;
                                fish.m_pFishBodyInfo.transform.position = Tools.GetVector3(10000f, 0f, 0f);
                            }
                        }
                        fish.m_pFishBodyInfo.transform.parent = this.Obj_FishNode.transform;
                        this.lisFishs.Add(fish);
                    }
                    // New special obstacles change the free space, so the existing common fish are
                    // re-routed.
                    if (fishBreed == 4)
                    {
                        this.ResetFishLocus(hierarchy);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the fish with this id and starts its delayed destruction. Ids of zero or below
        /// are ignored. When findLocus is set and the removed fish was an obstacle or special
        /// obstacle, the paths of the common fish are re-planned around what is left.
        /// </summary>
        public void RemoveFishById(int mainId, bool findLocus = false)
        {
            if (mainId > 0)
            {
                lock (this.lisFishs)
                {
                    for (int i = 0; i < this.lisFishs.Count; i++)
                    {
                        if (mainId == this.lisFishs[i].m_iMainID)
                        {
                            BY_MinerFishBase.TYPE_MinerFishBreed fishBreed = this.lisFishs[i].fishBreed;
                            byte swimLayer = this.lisFishs[i].swimLayer;
                            // The body's destruction starts before the fish leaves the list, while
                            // the reference is still held.
                            this.lisFishs[i].DestoryDelay();
                            this.lisFishs.RemoveAt(i);
                            if (findLocus && ((fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialObstacles) || (fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish)))
                            {
                                this.ResetFishLocus(swimLayer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-plans the path of every common fish from its current position, around the obstacles
        /// that are standing now.
        /// </summary>
        public void ResetFishLocus(byte atLayer)
        {
            BY_MinerFishBase[] obstacleFishArr = this.GetFishCountByBreed(BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish);
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                if (this.lisFishs[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
                {
                    // Dividing by CHANGE_SCALE turns the world position back into the 2D units
                    // that FindLocusPoint and startPos_2D use.
                    Vector3 startPos = this.lisFishs[i].m_pFishBodyInfo.transform.position / BY_GoldenMinerData.CHANGE_SCALE;
                    this.lisFishs[i].locusPosition = this.lisFishs[i].FindLocusPoint(obstacleFishArr, startPos);
                    this.lisFishs[i].ResetPosition(false);
                }
            }
        }

        /// <summary>
        /// Adds fish during a Double round, always with the delayed off-screen spawn. Breed 3 fish
        /// use the mirrored straight path, so no obstacle list is fetched for them.
        /// </summary>
        public void DoubleAddFish(int[][] fishDataArr, byte fishBreed = 1)
        {
            if (fishDataArr != null)
            {
                BY_MinerFishBase[] obstacleFishArr = null;
                if (fishBreed != 3)
                {
                    obstacleFishArr = this.GetFishCountByBreed(BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish);
                }
                this.InitComFish(fishDataArr, obstacleFishArr, false, fishBreed);
            }
        }

        /// <summary>
        /// Forwards the delay tick to every fish so that pending spawns and removals can progress.
        /// </summary>
        public void UpdateDelay()
        {
            for (int i = 0; i < this.lisFishs.Count; i++)
            {
                this.lisFishs[i].UpdateDelay();
            }
        }
    }
}
