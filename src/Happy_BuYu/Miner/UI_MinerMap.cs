/*
 * Shows a horizontally scrolling map of level points built from three map textures that are reused
 * as pages. Slot 1 of the slot arrays is the middle page the user drags, and its two neighbours
 * are kept one texture width to either side. Crossing a bound swaps a neighbour into the middle,
 * renumbers the pages and refills their points from per-texture pools. Drags feed a clamped move
 * with cloud parallax and a decaying inertia driven from Update. After a level result,
 * Invoke-chained callbacks animate the stars and the player marker while flags block input, and a
 * static method builds friend ranking windows from shared data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Sdk;
using PokerCommon.Music;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Miner
{
    /// <summary>
    /// Panel for the level map. Awake must run before ShowUI, because it fetches the point template
    /// and the cloud blocks that the layout and drag code use.
    /// </summary>
    public class UI_MinerMap : BY_BasePanel
    {
        /// <summary>
        /// Set in Awake and cleared at the end of DestroyUI, so other code and the static
        /// SetFriendRankData can tell whether a map instance is live.
        /// </summary>
        public static UI_MinerMap self;
        
        /// <summary>
        /// OnClick opens a level only in MAPSTATE_MAP, and ExitCopyMap picks what to close from
        /// this state.
        /// </summary>
        public enum MapState
        {
            MAPSTATE_MAP,                                                      //地图
            MAPSTATE_ENTRYALERT,                                               //进入关卡弹窗
            MAPSTATE_CHOICEPROP,                                               //道具选择
            MAPSTATE_ENTERGAMEING,                                              //游戏进行中
        }
        public MapState curMapState;
        public UITexture boxCollider;
        
        public UITexture copymapTexture;
        public UITexture copymapTexture02;
        public UITexture copymapTexture03;
        /// <summary>
        /// Slot arrays: index 1 is the middle page, 0 is its left neighbour and 2 its right.
        /// SetMiddlePage swaps entries between slots, so after scrolling a slot no longer matches
        /// the field it was first filled from.
        /// </summary>
        private UITexture[] copymapTextureArr = new UITexture[3];
        private Transform[] copymapTransformArr = new Transform[3];
        private BoxCollider[] copymapBoxColliderArr = new BoxCollider[3];
        /// <summary>
        /// Pools of point objects keyed by texture rather than by slot, so each pool moves with its
        /// texture when slots are swapped. Lists only grow; entries that aren't needed are
        /// deactivated and renamed point_-1.
        /// </summary>
        private Dictionary<UITexture, List<GameObject>> pointDictionary = new Dictionary<UITexture, List<GameObject>>();
        private Transform[] parentArr = new Transform[3];
        /// <summary>
        /// 1-based page number shown by each slot. A value of 0 or below, or above customPageMax,
        /// marks a slot with no page, and SetPagePoint hides its points.
        /// </summary>
        private int[] pageArr = new int[3];
        /// <summary>
        /// Template that SetPagePoint clones whenever a pool is shorter than the point position it
        /// needs.
        /// </summary>
        private Transform tf_clone;
        /// <summary>
        /// Width of one map texture, which is also the spacing between neighbouring slots.
        /// SetMapPointPos copies it from copymapTexture.
        /// </summary>
        public int copymapTexture_w;
        /// <summary>
        /// Smallest x the middle texture may reach while it shows the last page. It is computed in
        /// SetMapPointPos.
        /// </summary>
        private float rightx;
        /// <summary>
        /// Largest x the middle texture may reach while it shows page 1. It is also the offset
        /// subtracted from the layout x of every point and the start x of slot 0 in SetMapPointPos.
        /// </summary>
        private float  leftx = 2070f;
        public Vector3 rememberGoldVPos;
        public Vector3 rememberDiamondVPos;
        public Vector3 rememberDiamondBgVPos;
        public int rememberDiamondWidth;
        public List<GameObject> hideList = new List<GameObject>();
        public List<GameObject> showList = new List<GameObject>();
        const string TAG = "UI_MinerMap ";
        /// <summary>
        /// Vertical limits for the middle texture: MapMove keeps its y between upy (-50) and
        /// bottomy (50).
        /// </summary>
        private float upy = -50;
        private float bottomy = 50f;
        public int offx = 210;
        /// <summary>
        /// Number of points per page, taken from the length of the layout x array. Level index i
        /// sits on page i / pageCount + 1 at in-page position i % pageCount.
        /// </summary>
        public int pageCount;
        //赛事专区
        public UIPanel panel_second;
        public UITexture second_Background;
        private int uiTopDepth;
        private BY_LbPlayerNode lobbyPlayerNode;
        public GameObject go_Finger;
        /// <summary>
        /// Page count. SetMapPointPos replaces it with the level count divided by pageCount,
        /// rounded up.
        /// </summary>
        public int customPageMax = 2;
        public UIPanel panel_Cloud;
        public Transform trans_CloudBlock1;
        public Transform trans_CloudBlock2;
        public UITexture tex_BottomCloud1;
        public UITexture tex_BottomCloud2;
        /// <summary>
        /// Point object of the level being entered or just played; the result animations read it
        /// and move the marker from it.
        /// </summary>
        public GameObject enterLevelObj;
        /// <summary>
        /// Point of the level after the highest passed one, set before the move-to-next animation.
        /// UpdateEnterLevelObjToNextLevelObj hands it over to enterLevelObj and clears it.
        /// </summary>
        public GameObject nextLevelObj;
        /// <summary>
        /// Island visibility captured in SetOtherInterface and restored in LeaveMap.
        /// </summary>
        public bool rememberIslandState;
        private Texture mainHeadPicture;
        /// <summary>
        /// Marker offsets set in OpenCopyMap; role_spr_Pos1 is the local position given to the role
        /// marker on the current point.
        /// </summary>
        private Vector3 role_spr_Pos1;
        private Vector3 role_spr_Pos2;
        /// <summary>
        /// When greater than 1, PlayStarOverCallBack plays the marker's move to the next level
        /// instead of just replaying it on the current point.
        /// </summary>
        public int refreshCount;
        /// <summary>
        /// 0-based index of the level opened from the map, parsed from the point name.
        /// OpenNextEntryAlert advances it by one.
        /// </summary>
        public int curLevelIndex;
        /// <summary>
        /// Allows the pointing finger on the current point. It is cleared once an open level is
        /// tapped and set again after results or on return from a game.
        /// </summary>
        public bool isCanShowFinger = true;
        public BY_MinerGoodsManage goodsManage;
        /// <summary>
        /// Star and marker animation flags. While either is true, drags, presses, clicks and exits
        /// are ignored.
        /// </summary>
        public bool isPlayStarAni;
        public bool isPlayRoleHeadAni;
        public static MinerStoreData sendStoreData;
        /// <summary>
        /// Inertia state: MapMove sets the flag on a horizontal move and clears it at a bound, and
        /// it records the last drag step and time so Update can replay a shrinking step.
        /// </summary>
        public bool isHaveMapInertia;
        public float mapInertiaStartXSDis;
        public float mapInertiaStartYSDis;
        public float mapInertiaStartTime;
        public int enterObjEx;
        /// <summary>
        /// Holds the press time while pressed and the press duration after release; Update divides
        /// the inertia step by it.
        /// </summary>
        public float dragTime;
        /// <summary>
        /// Loading bar value that Update advances while isExeProgress is set. OpenCopyMap starts it
        /// at 0.66 when the entry value is 1.
        /// </summary>
        private float loadProgress;
        private bool isExeProgress;
        /// <summary>
        /// Creates the friends rank panel under panel_second at half the screen width and hides it.
        /// It then finds the point template and both cloud blocks that the layout and MapMove
        /// depend on, and initialises the goods manager from the prop list.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            goodsManage = new BY_MinerGoodsManage();
            Vector3 vecPos = Vector3.zero;
            vecPos.x = global::Happy_BuYu.GlobalVO.BY_GlobalData.w_Screen/2f;
            string path = "BY/UIPrefab/GoldenMiner/";
            GameObject go = Sdk.Tools.makeInstance(path + "UI_MinerFriendsRank", panel_second.transform, vecPos, Quaternion.identity, Vector3.one);
            go.name = "UI_MinerFriendsRank";
            go.SetActive(false);
            tf_clone = transform.FindChild("tf_clone1");

            trans_CloudBlock1 = panel_Cloud.transform.FindChild("trans_CloudBlock1");
            trans_CloudBlock2 = panel_Cloud.transform.FindChild("trans_CloudBlock2");
            goodsManage.Init(BY_GoldenMinerData.m_listMinerPropInfo);
        }
        /// <summary>
        /// Besides the base hide, closes the energy countdown popup, the entry alert and the map
        /// background, which are separate panels.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            if(UI_MinerEnergy.self != null)
            {
                UI_MinerEnergy.self.HideTiLiCountDownAlert();
            }
            UIManager.HideUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerEntryAlert);
            UIManager.HideUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerBg);
        }
        /// <summary>
        /// Clears goods and friend ranking data so a later open starts fresh, resets the finger
        /// flag and destroys the popups opened from the map. self is cleared last.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            goodsManage.CleanAllData();
            isCanShowFinger = true;
            BY_GoldenMinerData.list_friendData.Clear();
            BY_GoldenMinerData.m_FriendTopThreeRankDataArr = null;
            BY_GoldenMinerData.m_FriendMyRankDataArr = null;
            global::Happy_BuYu.GlobalVO.UIManager.DestroyUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerUpTo3Star);
            global::Happy_BuYu.GlobalVO.UIManager.DestroyUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerFriendRankGo);
            global::Happy_BuYu.GlobalVO.UIManager.DestroyUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerBg);
            self = null;
        }
        /// <summary>
        /// When given, objEx must be a boxed int. A value of 1 selects the loading-bar entry in
        /// OpenCopyMap; other values cause no action there.
        /// </summary>
        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            if (objEx != null)
            {
                enterObjEx = (int)objEx;
            }
            // The as-cast leaves the node null when the current player object is of another type.
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            // Kept inactive while the map is laid out; OpenCopyMap activates it after
            // SetMapPointPos.
            this.gameObject.SetActive(false);
            isPlayRoleHeadAni = false;
            isPlayStarAni = false;
            // Saved so LeaveMap can restore the top bar depth that SetOtherInterface raises.
            uiTopDepth = global::UI_Lb_Top.self.Panel.depth;
            curMapState = MapState.MAPSTATE_MAP;
            // Depth order inside the map: point parents at +6, this panel at +7 and the top bar at
            // +8.
            panel_second.depth = gameObject.GetComponent<UIPanel>().depth + 7;
            // When the top bar head texture has this exact name, a fixed texture from
            // Common/texture is used for the player's marker. Otherwise the current head texture
            // is reused.
            if(UI_Lb_Top.self.tex_RoleHead.mainTexture.name.Equals("by_lobby_head_"))
            {
                mainHeadPicture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/by_mail_head", true);
            }
            else
            {
                mainHeadPicture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
            }
            if(BY_LbChooseScenePanel.self != null && BY_LbChooseScenePanel.self.btn_ChooseRoom != null)
            {
                BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(false);
            }
            if(BY_LbRoomInfoPanel.self != null && BY_LbRoomInfoPanel.self.gameObject != null)
            {
                BY_LbRoomInfoPanel.self.gameObject.SetActive(false);
            }
            OpenCopyMap();  
        }

        /// <summary>
        /// Prepares the lobby, lays out the pages around the player's next level and then shows the
        /// map. The teaching panel, if flagged, opens after the map is active.
        /// </summary>
        public void OpenCopyMap()
        {
            //如果用户是第一次进入，且进入的关卡数不足教学关卡数，则加入教学状态
            int showTeachNum = BY_GoldenMinerData.showTeachNumArr[1];
            if(BY_GoldenMinerData.m_MinerPassMaxLevelNum == 1 && BY_GoldenMinerData.m_MinerMaxEnterLevelNum < showTeachNum)
            {
                if(!UI_ClassicMinerTeach.DoTeaching)
                {
                    UI_ClassicMinerTeach.DoTeaching = true;
                }
            }
            SetOtherInterface();
            role_spr_Pos1.x = 0;
            role_spr_Pos1.y = 81;
            role_spr_Pos1.z = 0;
            
            role_spr_Pos2.x = 0;
            role_spr_Pos2.y = 121;
            role_spr_Pos2.z = 0;
            // true lets SetPagePoint use the open-but-unpassed rule when placing the current
            // marker.
            SetMapPointPos(true);
            gameObject.SetActive(true);
            // Entry value 1 switches the top bar to its map layout and lets Update finish the
            // loading bar from 0.66. Resetting enterObjEx stops a later open without a value from
            // repeating this.
            if(enterObjEx > 0)
            {
                if(enterObjEx == 1)
                {
                    ShowOrHideTopBar(true);
                    enterObjEx = 0;
                    isExeProgress = true;
                    loadProgress = 0.66f;
                }
            }
            if(UI_ClassicMinerTeach.DoTeaching)
            {
                global::Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_ClassicMinerTeach, 4); 
            }
        }
            
        /// <summary>
        /// Only drags that start on a map texture, a level point or a chest move the map, and never
        /// during star or marker animations or teaching. The delta is clamped to ±600 horizontally
        /// and ±50 vertically, then scaled by 0.3, so a horizontal delta of 1000 moves the map 180
        /// units.
        /// </summary>
        protected override void OnDrag(GameObject go, Vector2 delta) 
        {
            if(isPlayStarAni || isPlayRoleHeadAni || UI_ClassicMinerTeach.DoTeaching)
            {
                return;
            }
            float realXSMoveDis;
            float realYSMoveDis;
            if(go == copymapTexture.gameObject || go == copymapTexture02.gameObject || go == copymapTexture03.gameObject || go.name.StartsWith("go_Point") || 
                go.name.StartsWith("baoxiang_spr"))
            {
                realXSMoveDis = Sdk.Tools.clamp(delta.x, -600, 600);
                realYSMoveDis = Sdk.Tools.clamp(delta.y, -50, 50);
                realXSMoveDis = (float)(realXSMoveDis * 0.3);
                realYSMoveDis = (float)(realYSMoveDis * 0.3);
                MapMove(realXSMoveDis, realYSMoveDis, true);
                return;
            }
        }

        /// <summary>
        /// Moves the middle texture by the given step within the page bounds, swaps pages when a
        /// bound is crossed and moves the cloud blocks for parallax. isInertia is true for user
        /// drags and false for the replayed steps from Update.
        /// </summary>
        private void MapMove(float x_Drag, float y_Drag, bool isInertia)
        {
            float x_position = copymapTransformArr[1].localPosition.x + x_Drag;
            float y_position = copymapTransformArr[1].localPosition.y + y_Drag;
            // The flag doubles as "horizontal move allowed". Hitting either horizontal bound
            // clears it, which also ends any running inertia.
            isHaveMapInertia = true;
            bool isCanY = true;
            // The left bound applies only while the middle slot shows page 1, since pageArr[0] is
            // then 0. On later pages, passing leftx triggers a page swap instead.
            if(pageArr[0] <= 0 && x_position > leftx)
            {
                isHaveMapInertia = false;
                x_position = leftx;
            }               
            // Likewise, the right bound applies only when the middle slot shows the last page.
            if(pageArr[1] >= customPageMax && x_position < rightx)
            {
                x_position = rightx;
                isHaveMapInertia = false;
            }
            // Hitting a vertical limit clamps y and stops the clouds from moving vertically in
            // this call.
            if(y_position > bottomy)
            {
                y_position = bottomy;
                isCanY = false;
            }
            if(y_position < upy)
            {
                y_position = upy;
                isCanY = false;
            }
            Vector3 cloudPos1 = trans_CloudBlock1.localPosition;
            Vector3 cloudPos2 = trans_CloudBlock2.localPosition;
            // At a horizontal bound nothing below moves the texture, so even the clamped y isn't
            // applied in that call.
            if(isHaveMapInertia)
            {
                float realX = x_position * 0.75f;
                // Cloud step is the drag clamped to ±30 and then scaled by 0.3, so it is at most 9
                // units; a drag step of 180 gives 9.
                float realCloudX = Sdk.Tools.clamp(x_Drag, -30f, 30f);
                realCloudX = (float)(realCloudX * 0.3);
                // Each cloud block wraps to the opposite side when it is beyond ±1250. The check
                // runs before the step is added, so a block can sit just past the limit until the
                // next call.
                if(cloudPos1.x > 1250f)
                {
                    cloudPos1.x = -1250f;
                }
                if(cloudPos1.x < -1250f)
                {
                    cloudPos1.x = 1250f;
                }
                if(cloudPos2.x > 1250f)
                {
                    cloudPos2.x = -1250f;
                }
                if(cloudPos2.x < -1250f)
                {
                    cloudPos2.x = 1250f;
                }
                copymapTransformArr[1].localPosition = new Vector3(x_position, y_position, copymapTransformArr[1].localPosition.z);

                // Moving right past leftx, which is possible only off page 1, makes the left
                // neighbour the middle; moving left past rightx makes the right neighbour the
                // middle. The swapped-in texture keeps its own position one width to the side, so
                // the map doesn't jump on screen while the middle x shifts by copymapTexture_w.
                if(x_Drag > 0 && x_position > leftx)
                {
                    SetMiddlePage(0,true,true);
                }
                else if(x_Drag < 0 && x_position < rightx)
                {
                    SetMiddlePage(2,true,true);
                }
                cloudPos1.x += realCloudX;
                cloudPos2.x += realCloudX;
                // Keeps both neighbours one width from the middle after the move or swap.
                SetPosition();
            }
            
            if(isCanY)
            {
                // Vertical cloud step is clamped to ±8 without scaling. It is applied only if the
                // result stays strictly between -90 and 13; otherwise the clouds keep their y.
                float realCloudY = Sdk.Tools.clamp(y_Drag, -8f, 8f);
    
                float realY = cloudPos1.y + realCloudY;
                
                if(realY > -90 && realY < 13)
                {
                    cloudPos1.y = realY;
                    cloudPos2.y = realY;
                }
            }
            // Clouds are written back only when something moved, since they were read into copies
            // above.
            if(isHaveMapInertia || isCanY)
            {
                trans_CloudBlock1.localPosition = cloudPos1;
                trans_CloudBlock2.localPosition = cloudPos2;
            }
            // Only real drags reset the inertia start, so the calls from Update, which pass false,
            // don't extend it.
            if(isInertia && isHaveMapInertia)
            {
                mapInertiaStartXSDis = x_Drag;
                mapInertiaStartYSDis = y_Drag;
                mapInertiaStartTime = Time.time;
            }
        }

        /// <summary>
        /// Finishes the loading bar when requested and replays decaying inertia after a drag.
        /// </summary>
        private void Update()
        {
            if(isExeProgress)
            {
                // Progress rises by one per second, so from 0.66 the bar reaches 1 after about
                // 0.34 s. The loading screen is then hidden and the mode select info flag is
                // reset.
                if(loadProgress < 1)
                {
                    loadProgress += Time.deltaTime;
                    UI_Loading.SetProgress(loadProgress, false);
                }
                else
                {
                    UI_Loading.HideLoading();
                    UI_MinerModeSelect.isGetInfo = false;
                    isExeProgress = false;
                }
            }
            if(isHaveMapInertia)
            {
                // Inertia lasts 4/3 s after the last recorded drag step.
                if(Time.time - mapInertiaStartTime > 1.3333333333333333)
                {
                    isHaveMapInertia = false;
                }
                else
                {
                    float realMoveSDis = 0f;
                    
                    // Step = remaining time × recorded step / 9 / dragTime, falling linearly to 0.
                    // With a recorded step of 30, dragTime 0.5 and 1 s remaining, the step is 30 ×
                    // 1 / 9 / 0.5 ≈ 6.7 units per frame. While the press is still held, dragTime
                    // holds the press timestamp, so the divisor is large and the step small.
                    realMoveSDis = (float)((mapInertiaStartTime + 1.3333333333333333 - Time.time) * mapInertiaStartXSDis / 2 / 1.5 / dragTime / 3);
                    float realMoveYSDis = (float)((mapInertiaStartTime + 1.3333333333333333 - Time.time) * mapInertiaStartYSDis / 2 / 1.5 / dragTime / 3);
                    MapMove(realMoveSDis, realMoveYSDis, false);
                }
            }
        }
            
        /// <summary>
        /// Places the left and right slots exactly one texture width either side of the middle
        /// slot, at the same y.
        /// </summary>
        private void SetPosition()
        {
            Vector3 temp;
            temp.y = 0;
            temp.z = 0;
            float temp_x = copymapTransformArr[1].localPosition.x;
            temp.x = temp_x - copymapTexture_w;
            temp.y = copymapTransformArr[1].localPosition.y;
            copymapTransformArr[0].localPosition = temp;
            temp.x = temp_x + copymapTexture_w;
            temp.y = copymapTransformArr[1].localPosition.y;
            copymapTransformArr[2].localPosition = temp;
        }

        /// <summary>
        /// Gives both neighbours an x scale that is the negative of the middle one's and resets
        /// their y and z scales to 1.
        /// </summary>
        private void SetScale()
        {
            Vector3 tempScale;
            tempScale.y = 1;
            tempScale.z = 1;
            float realScale = copymapTransformArr[1].localScale.x;
            tempScale.x = -realScale;
            copymapTransformArr[0].localScale = tempScale;
            copymapTransformArr[2].localScale = tempScale;
        }

        /// <summary>
        /// Neighbour pages follow the middle page, so at the ends they become 0 or customPageMax +
        /// 1, which SetPagePoint treats as no page.
        /// </summary>
        private void SetPage()
        {
            pageArr[0] = pageArr[1] - 1;
            pageArr[2] = pageArr[1] + 1;
        }

        /// <summary>
        /// Refreshes slots 0, 1 and 2 in that order.
        /// </summary>
        private void SetPoint(bool isNewPass, bool isDownLoad)
        {
            for(int i = 0; i < pageArr.Length; i++)
            {
                SetPagePoint(i, isNewPass, isDownLoad);
            }
        }
        
        /// <summary>
        /// Lays out the points of the page in slot index. Level indices start at (page - 1) ×
        /// pageCount, and i % pageCount picks both the pooled object and the layout entry, so every
        /// page uses the same layout. With pageCount 10, page 2 covers indices 10 to 19 and shows
        /// labels 11 to 20.
        /// </summary>
        private void SetPagePoint(int index, bool isNewPass, bool isDownLoad)
        {
            if(pageArr[index] <= 0 || pageArr[index] > customPageMax)
            {
                SetInvalidMap(index);
                return;
            }
            int startIndexOffx = (pageArr[index] - 1) * pageCount;
            List<GameObject> pointObjList = pointDictionary[copymapTextureArr[index]];
            Vector3 tempVec;
            tempVec.z = 0;
            // Local value that shadows the field: the index of the highest passed level, used for
            // the marker on the passed-level path.
            int curLevelIndex = BY_GoldenMinerData.GetLevelIndexByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum);
            for(int i = startIndexOffx; i < startIndexOffx + pageCount; i++)
            {
                int pointObjListIndex = i % (pageCount);
                // Past the last level: on pages after the first, startIndexOffx exceeds every
                // in-page position, so the remaining pooled points are hidden and renamed. On page
                // 1 the loop just stops. With 25 levels and pageCount 10, page 3 shows indices 20
                // to 24 and hides positions 5 to 9.
                if(i >= BY_GoldenMinerData.GetAllLevelData().Count)
                {
                    if(pointObjListIndex < startIndexOffx && pointObjListIndex < pointObjList.Count)
                    {
                        pointObjList[pointObjListIndex].name = "point_" + (-1);
                        pointObjList[pointObjListIndex].SetActive(false);
                        continue;
                    }
                    break;
                }
                //如果有点则创建一个点
                Transform parentTransform = parentArr[index];
                Transform point = null;

                // The pool grows by cloning the template under this slot's parent; existing
                // entries are reused as they are.
                if (pointObjListIndex >= pointObjList.Count)
                {
                    point = Sdk.Tools.Instantiate(tf_clone.gameObject,parentTransform,Vector3.zero,Vector3.one).transform;
                    pointObjList.Add(point.gameObject);
                }
                else
                {
                    point = pointObjList[pointObjListIndex].transform;
                }
                // Each point needs children named go_Point, trans_smallPoint, role_CT,
                // baoxiang_spr, go_MaxLevelAperture and tm_Finger, because the FindChild lookups
                // below depend on these names.
                GameObject goPoint = point.FindChild("go_Point").gameObject;
                // Layout coordinates are shifted by -leftx and +410 into the texture's local
                // space.
                tempVec.x = BY_GoldenMinerData.pointXArr[pointObjListIndex] - leftx;
                tempVec.y = BY_GoldenMinerData.pointYArr[pointObjListIndex] + 410;
                // The name carries the 0-based level index after the last underscore;
                // OpenMapEntryAlert and GetPointObjByNum parse it back.
                point.name = "point_" + (i);
                point.localPosition = tempVec;
                point.localScale = copymapTransformArr[index].localScale;
                Transform smallPointTransform = point.FindChild("trans_smallPoint");
                // Two path dots per point, read from the small-point arrays at 2k and 2k + 1 and
                // made relative to the point's own position.
                for(int j = 0; j < 2; j++)
                {
                    Transform smallPoint = smallPointTransform.FindChild("spr_smallPoint" + (j + 1));
                    tempVec.x = BY_GoldenMinerData.smallPointXArr[pointObjListIndex*2 + j] - leftx - point.localPosition.x;
                    tempVec.y = BY_GoldenMinerData.smallPointYArr[pointObjListIndex * 2 + j] + 410 - point.localPosition.y;
                    smallPoint.localPosition = tempVec;
                }
                GameObject role_CT = point.FindChild("role_CT").gameObject;
                UILabel lb_Num = goPoint.transform.FindChild("lb_Num").GetComponent<UILabel>();
                lb_Num.text = (i+1).ToString();
                point.gameObject.SetActive(true);
                UISprite spr_Point = goPoint.transform.FindChild("spr_Point").GetComponent<UISprite>();
                GameObject baoxiang_spr = point.FindChild("baoxiang_spr").gameObject;
                GameObject go_MaxLevelAperture = point.FindChild("go_MaxLevelAperture").gameObject;
                GameObject tm_Finger = point.FindChild("tm_Finger").gameObject;

                BY_MinerLevelBase levelObj = null;
                // Level objects are looked up only for positive level numbers.
                int levelNum = BY_GoldenMinerData.GetLevelNumByIndex(i);
                if(levelNum > 0)
                {
                    levelObj = UI_MinerModeSelect.self.levelManage.GetLevelObjByNum(levelNum);
                }
                // Path dots are hidden for level number 1 and shown for every other level.
                if(levelObj.levelNum == 1)
                {
                    smallPointTransform.gameObject.SetActive(false);
                }
                else
                {
                    smallPointTransform.gameObject.SetActive(true);
                }
                if (levelObj != null)
                {
                    // state is 1 for passed, 2 for the point holding the player marker and 0 for
                    // not played. With isNewPass, the marker goes on an open level not yet passed;
                    // otherwise it goes on the passed level at the highest passed index.
                    int state;
                    if(isNewPass)
                    {
                        if(levelObj.mIsPass > 0)
                        {
                            state = 1;
                        }
                        else if(levelObj.mIsOpen > 0 && levelObj.mIsPass == 0)
                        {
                            state = 2;
                        }
                        else
                        {
                            state = 0;
                        }
                    }
                    else
                    {
                        if (levelObj.mIsPass > 0)
                        {
                            state = 1;
                        }
                        else 
                        {
                            state = 0;
                        }
                        if(levelObj.mIsPass > 0 && i == curLevelIndex)
                        {
                            state = 2;
                        }
                    }
                    // Star objects are found by the names spr_star01 to spr_star03 under go_Point.
                    GameObject[] spr_stars = new GameObject[3];
                    for (int j = 0; j < 3; j++)
                    {
                        spr_stars[j] = goPoint.transform.FindChild("spr_star0" + (j+1)).gameObject;
                    }

                    baoxiang_spr.SetActive(false);
                    UITexture role_tex = role_CT.transform.FindChild("role_tex").GetComponent<UITexture>();
                    Animation anim = role_CT.GetComponent<Animation>();
                    bool isShowAperture = false;
                    bool isShowFinger = false;
                    
                    // Shows as many stars as mLevelPassStar; for example, 2 lights the first two.
                    if(state == 1)         //已经打过的关卡
                    {
                        PicLib.SetUISpriteByNum(spr_Point, "by_kg_dt_gq", true, 0, 0);
                        Vector3 temp = lb_Num.transform.localPosition;
                        int smallStar = levelObj.mLevelPassStar;
                        for(int j = 0 ; j < spr_stars.Length; j++)
                        {
                            if(j < smallStar)
                            {
                                spr_stars[j].SetActive(true);
                            }
                            else
                            {
                                spr_stars[j].SetActive(false);
                            }
                        }
                    }
                    else if(state == 2)       //通过的且为下一个关卡
                    {
                        // Marker point: player head, aperture and looping marker animation, with
                        // stars hidden. The finger appears only for level numbers up to
                        // showFingerNum while isCanShowFinger allows it.
                        PicLib.SetUISpriteByNum(spr_Point, "by_xxwf_tt_zztz_pot", true, 0, 0);
                        role_CT.SetActive(true);
                        role_CT.transform.localPosition = role_spr_Pos1;
                        Vector3 temp = point.localPosition;
                        temp.y += 35;
                        if(!go_MaxLevelAperture.activeSelf)
                        {
                            go_MaxLevelAperture.SetActive(true);
                        }
                        isShowAperture = true;
                        if( !anim.IsPlaying("eff_role_CT"))
                        {
                            anim.Play("eff_role_CT");
                        }
                        role_tex.mainTexture = mainHeadPicture;
                        
                        for(int j = 0 ; j < spr_stars.Length; j++)
                        {
                            spr_stars[j].SetActive(false);
                        }
                        if(levelNum <= BY_GoldenMinerData.showFingerNum && isCanShowFinger)
                        {
                            if(!tm_Finger.activeSelf)
                            {
                                tm_Finger.SetActive(true);
                            }
                            isShowFinger = true;
                        }
                    }
                    else                      //未打过的关卡
                    {
                        // An unplayed level with a box icon shows that texture, loaded from
                        // Common/texture, as a chest.
                        if(!levelObj.boxIcon.Equals(string.Empty))
                        {
                            baoxiang_spr.transform.FindChild("baoxiang").GetComponent<UITexture>().mainTexture = PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/" + levelObj.boxIcon, true) as Texture;
                            baoxiang_spr.SetActive(true);
                        }

                        PicLib.SetUISpriteByNum(spr_Point, "by_kg_dt_gq2", true, 0, 0);
                        role_CT.SetActive(false);
                        for(int j = 0 ; j < spr_stars.Length; j++)
                        {
                            spr_stars[j].SetActive(false);
                        }
                    }
                    // Pooled points keep their earlier state, so an aperture or finger not set in
                    // this pass is switched off. Teaching always hides the finger.
                    if(!isShowAperture)
                    {
                        go_MaxLevelAperture.SetActive(false);
                    }
                    if(!isShowFinger || UI_ClassicMinerTeach.DoTeaching)
                    {
                        tm_Finger.SetActive(false);
                    }
                    // Friend heads are handled only when downloads are allowed and the point has
                    // no player marker. Friend rows hold the user id in [0], the level reached in
                    // [2] and, in [4], the slot last handled (5 for the player's own row). The
                    // first other user at this level is used. A head is downloaded only if the
                    // row's slot differs, the texture is still the by_mail_head fallback and a URL
                    // exists; for a known friend the slot is then stored.
                    if(isDownLoad && state != 2)
                    {
                    bool isHasFriendInThisLevel = false;
                    for (int j = 0; j < BY_GoldenMinerData.list_friendData.Count; j++)
                    {
                        if (BY_GoldenMinerData.list_friendData[j][0] != global::Happy_BuYu.GlobalVO.BY_GlobalData.m_iUserId && BY_GoldenMinerData.list_friendData[j][2] == levelNum)
                        {
                            isHasFriendInThisLevel = true;
                            if (BY_GoldenMinerData.list_friendData[j][4] != index && BY_GoldenMinerData.list_friendData[j][4] != 5)
                            {
                                global::Friend ef = global::FriendManage.GetRankFriendById(BY_GoldenMinerData.list_friendData[j][0]);
                                if (ef != null)
                                {
                                        if(role_tex.mainTexture.name.Equals("by_mail_head") && !ef.headIconUrl.Equals(string.Empty))
                                        {
                                            global::FriendManage.DownloadFriendHead(ef.headIconUrl, null, role_tex, null, false);
                                        }
                                    BY_GoldenMinerData.list_friendData[j][4] = index;
                                }
                            }
                            break;
                        }
                    }
                    // With no friend here, the marker stays only on a passed point that is both
                    // the highest passed level and the final level.
                    if (!isHasFriendInThisLevel)
                    {
                        if(state == 1 && i == curLevelIndex && i == BY_GoldenMinerData.GetAllLevelData().Count - 1)
                        {
                            role_CT.SetActive(true);
                            if( !anim.IsPlaying("eff_role_CT"))
                            {
                                anim.Play("eff_role_CT");
                            }
                            Vector3 temp = point.localPosition;
                            temp.y += 35;
                            role_tex.mainTexture = mainHeadPicture;
                        }
                        else
                        {
                            role_CT.SetActive(false);
                        }
                    }
                    else
                    {
                        // With a friend here, the marker is shown when the level has no chest or
                        // isn't beyond the highest passed level.
                        if(levelObj.boxIcon.Equals(string.Empty) || (!levelObj.boxIcon.Equals(string.Empty) && levelObj != null && levelObj.levelNum <= BY_GoldenMinerData.m_MinerPassMaxLevelNum) )
                        {
                            if(state == 1 && i == curLevelIndex && i == BY_GoldenMinerData.GetAllLevelData().Count - 1)
                            {
                                if( !anim.IsPlaying("eff_role_CT"))
                                {
                                    anim.Play("eff_role_CT");
                                }
                                Vector3 temp = point.localPosition;
                                temp.y += 35;
                                role_tex.mainTexture = mainHeadPicture;
                            }
                            role_CT.SetActive(true);
                        }
                    }
                    }
                    
                    // OnClick acts only on objects whose names start with go_Point, so a click on
                    // the chest doesn't open a level.
                    AddClick(baoxiang_spr);
                    AddClick(goPoint);
                }
            }
        }

        //前一个关卡索引为index，需要被设置成新的中间页
        //重置并加载Point
        private void SetMiddlePage(int index, bool isNewPass, bool isDownLoad)
        {
            // Swaps the texture, transform, collider and point parent of slot index with the
            // middle slot, then renumbers the neighbours from the new middle page and refills all
            // three pages. Pools follow their textures through pointDictionary. Passing 1 swaps
            // nothing and only refreshes. Example: pages [2,3,4] and a swap from slot 0 give
            // middle page 2 and pages [1,2,3].
            UITexture tempUITexture = copymapTextureArr[index];
            copymapTextureArr[index] = copymapTextureArr[1];
            copymapTextureArr[1] = tempUITexture;

            Transform tempTransform = copymapTransformArr[index];
            copymapTransformArr[index] = copymapTransformArr[1];
            copymapTransformArr[1] = tempTransform;

            BoxCollider tempBoxCollider = copymapBoxColliderArr[index];
            copymapBoxColliderArr[index] = copymapBoxColliderArr[1];
            copymapBoxColliderArr[1] = tempBoxCollider;

            Transform tempParentTransform = parentArr[index];
            parentArr[index] = parentArr[1];
            parentArr[1] = tempParentTransform;

            // Only the middle page number is copied; SetPage recomputes both neighbours.
            pageArr[1] = pageArr[index];

            SetPosition();
            SetPage();
            SetPoint(isNewPass, isDownLoad);
        }

        /// <summary>
        /// Hides and renames the pooled points of slot index, stopping at the end of the pool.
        /// </summary>
        private void SetInvalidMap(int index)
        {
            List<GameObject> pointObjList = pointDictionary[copymapTextureArr[index]];
            for(int i = 0; i < pageCount; i++)
            {
                if(i < pointObjList.Count)
                {
                    Transform point = pointObjList[i].transform;
                    point.gameObject.SetActive(false);
                    point.name = "point_" + (-1);
                }
                else
                {
                   break;
                }
            }
        }

        /// <summary>
        /// Pressing a map texture makes it the middle page and refreshes its points. Press and
        /// release times give the press duration used by inertia.
        /// </summary>
        protected override void OnPress(GameObject go, bool state)
        {
            if(isPlayStarAni || isPlayRoleHeadAni)
            {
                return;
            }
            if (state)
            {
                for(int i = 0; i < copymapTextureArr.Length; i++)
                {
                    if(go == copymapTextureArr[i].gameObject)
                    {
                        SetMiddlePage(i,true,true);
                        break;
                    }
                }
                dragTime = Time.time;
            }
            else
            {
                dragTime = Time.time - dragTime;
            }
        }

        /// <summary>
        /// Switches the lobby into map mode. It puts the top bar above the map and opens the map
        /// background. It hides the island (remembering its state), the bottom bar, the lobby
        /// background and one lobby bottom group, shows the other group and refreshes the energy
        /// label. LeaveMap restores the depth and the island.
        /// </summary>
        public void SetOtherInterface()
        {
            global::UI_Lb_Top.self.Panel.depth = gameObject.GetComponent<UIPanel>().depth + 8;
            global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerBg, null, 0f, 0f);
            if(BY_LbIslandPanel.instance != null)
            {
                rememberIslandState = BY_LbIslandPanel.instance.m_goIsland.activeSelf;
                BY_LbIslandPanel.instance.m_goIsland.SetActive(false);
            }
            UI_RunningPackLlight.self.gameObject.SetActive (false);
            global::Happy_BuYu.Lobby.UI_Lb_Bottom.self.HideUI ();
            UI_LbBg.self.gameObject.SetActive (false);
            global::Happy_BuYu.Lobby.UI_Lb_Bottom.self.root_LB.gameObject.SetActive (false);
            global::Happy_BuYu.Lobby.UI_Lb_Bottom.self.root_AO.gameObject.SetActive (true);
            if(UI_MinerEnergy.self != null)
            {
                UI_MinerEnergy.self.SetTiLiUILabel();
            }
        }

        /// <summary>
        /// Undoes map mode: restores the top bar depth and island and stops the energy countdown.
        /// It hides the map, restores the top bar and closes the entry, prop and background panels,
        /// then returns to mode select.
        /// </summary>
        public void LeaveMap()
        {
            global::UI_Lb_Top.self.Panel.depth = uiTopDepth;
            if(BY_LbIslandPanel.instance != null)
            {  
                BY_LbIslandPanel.instance.m_goIsland.SetActive(rememberIslandState);
            } 
            if(UI_MinerEnergy.self != null)
            {
                UI_MinerEnergy.self.HideTiLiCountDownAlert();
                 UI_MinerEnergy.self.StopTiLiTime();
            }
            this.gameObject.SetActive (false);
            ShowOrHideTopBar(false);
            global::Happy_BuYu.GlobalVO.UIManager.DestroyUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerEntryAlert);
            global::Happy_BuYu.GlobalVO.UIManager.DestroyUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MineProp);
            global::Happy_BuYu.GlobalVO.UIManager.HideUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerBg);
            BY_MinerGame.ModeExitShowUI (MinerApplicationType.APPLICATION_IN_LOBBY);
            global::Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_MinerModeSelect, null, 0f, 0f);
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("OnClick " + go.name);
            // Clicks are ignored during animations, and a point opens its level only in the plain
            // map state.
            if(isPlayStarAni || isPlayRoleHeadAni)
            {
                return;
            }
            if (go.name.StartsWith("go_Point"))
            {
                if(curMapState != MapState.MAPSTATE_MAP)
                {
                    return;
                }
                OpenMapEntryAlert(go);
            }
        }

        /// <summary>
        /// Finds the point for level number 2 (named point_1) and opens it as if its go_Point had
        /// been clicked.
        /// </summary>
        public void TeachOpenMapEntryAlert()
        {
            GameObject go = GetPointObjByNum(2);
            GameObject goPoint = go.transform.FindChild("go_Point").gameObject;
            OpenMapEntryAlert(goPoint);
        }

        /// <summary>
        /// go is a go_Point child, and its parent's name gives the index: point_12 →
        /// LastIndexOf('_') + 1 = 6 → 12. The level then becomes current in the level manager. An
        /// open level shows the entry alert if enough stars are collected and the star panel
        /// otherwise. A closed level shows one of two messages, chosen by whether the index is
        /// inside the level list.
        /// </summary>
        public void OpenMapEntryAlert(GameObject go)
        {
            Transform tempTransform = go.transform.parent;
            int lastIndex = tempTransform.name.LastIndexOf("_") + 1;
            curLevelIndex = int.Parse(tempTransform.name.Substring(lastIndex, tempTransform.name.Length  -  lastIndex));
            int curLevelNum = BY_GoldenMinerData.GetLevelNumByIndex(curLevelIndex);
            UI_MinerModeSelect.self.levelManage.SetCurLevelObjByNum(curLevelNum);
            if(UI_MinerModeSelect.self.levelManage.curLevel.mIsOpen == 1)
            {
                if(BY_GoldenMinerData.m_MinerAccumulateStar >= UI_MinerModeSelect.self.levelManage.curLevel.openCond)
                {
                    enterLevelObj = tempTransform.gameObject;
                    global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerEntryAlert, null, 0f, 0f);
                }
                else
                {
                    //提示星星数不足
                    global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerUpTo3Star, null, 0f, 0f);
                }
                // Below level 10 the finger sits on the point after the highest passed level; it
                // is hidden once any open level is tapped.
                if(BY_GoldenMinerData.m_MinerPassMaxLevelNum < 10)
                {
                    GameObject endLevelObj = GetPointObjByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum + 1);
                    if(endLevelObj != null)
                    {
                        Transform nextPointTransform = endLevelObj.transform;
                        GameObject go_ClickFinger = nextPointTransform.FindChild("tm_Finger").gameObject;
                        go_ClickFinger.SetActive(false);
                    }
                }
                isCanShowFinger = false;
            }
            else
            {
                if(curLevelIndex < BY_GoldenMinerData.GetAllLevelData().Count)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_231"));
                }
                else
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_232"));
                }
            }
        }

        public void UpdateEnterLevelObjToNextLevelObj()
        {
            enterLevelObj = nextLevelObj;
            nextLevelObj = null;
        }
        //当为自定义逻辑最后一个之后调用重置enterLevelObj
        public void CustomOverUpdatePoint()
        {
            // Runs after a level result: finds the played level's point by number and lights stars
            // up to mLevelPassStar. When the count beat mPreviousStar, every lit star, not only
            // the new ones, gets its animation, delay and effect enabled and a sound scheduled at
            // its delay. Nothing changes when no stars were earned.
            enterLevelObj = GetPointObjByNum(UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
            Transform curPointTransform = enterLevelObj.transform;
            GameObject goPoint = curPointTransform.FindChild("go_Point").gameObject;
            GameObject[] spr_stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                spr_stars[i] = goPoint.transform.FindChild("spr_star0" + (i + 1)).gameObject;
            }
            int smallStar = UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar;
            if(smallStar > 0)
            {
                for(int j = 0; j < 3; j++)
                {
                    if(j < smallStar)
                    {
                        if(smallStar > UI_MinerModeSelect.self.levelManage.curLevel.mPreviousStar)
                        {
                            spr_stars[j].GetComponent<Animation>().enabled = true;
                            Delay aniDelay = spr_stars[j].GetComponent<Delay>();
                            if(aniDelay != null)
                            {
                                aniDelay.enabled = true;
                                Invoke("playMusic", aniDelay.delayTime);
                            }
                            else
                            {
                                Invoke("playMusic", 0);
                            }
                            spr_stars[j].transform.FindChild("eff_UI_star").gameObject.SetActive(true);
                        }
                        spr_stars[j].SetActive(true);
                    }
                    else
                    {
                        spr_stars[j].SetActive(false);
                    }
                }
                // The callback delay is 0.8 s, or 1.1 s when the result newly reaches three stars;
                // for example, previous 1 and now 3 gives 0.8 + 0.3.
                int addTimes = 0;
                if(smallStar > UI_MinerModeSelect.self.levelManage.curLevel.mPreviousStar && smallStar == 3)
                {
                    addTimes = 1;
                }
                // isPlayStarAni blocks input until PlayStarOverCallBack clears it. Without an
                // improvement, the marker and finger are shown at once.
                if(smallStar > UI_MinerModeSelect.self.levelManage.curLevel.mPreviousStar)
                {
                    isPlayStarAni = true;
                    Invoke("PlayStarOverCallBack", 0.8f + 0.3f * addTimes);
                }
                else
                {
                    PlayCurPointCTAni();
                    isCanShowFinger = true;
                    ShowFinger();
                }
            }
        }


        /// <summary>
        /// Called by name through Invoke, so its name must match the strings above.
        /// </summary>
        private void playMusic()
        {
            MusicManage.PlayMusicByNum("goldlobystar",-1);
        }

        //播放获得点亮星星动画结束回调
        public void PlayStarOverCallBack()
        {
            // Resets the played point to the passed sprite and stops the star animations and
            // effects. With refreshCount above 1, it plays the marker's move on this point,
            // records the next point and hands over to PlayRoleHeadGoOverCallBack after 1 s,
            // keeping input blocked. Otherwise it shows the marker and finger directly.
            Transform curPointTransform = enterLevelObj.transform;
            GameObject goPoint = curPointTransform.FindChild("go_Point").gameObject;
            UISprite spr_Point = goPoint.transform.FindChild("spr_Point").GetComponent<UISprite>();
            PicLib.SetUISpriteByNum(spr_Point, "by_kg_dt_gq", true, 0, 0);

            GameObject[] spr_stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                spr_stars[i] = goPoint.transform.FindChild("spr_star0" + (i+1)).gameObject;
                spr_stars[i].GetComponent<Animation>().enabled = false;
                if(spr_stars[i].GetComponent<Delay>() != null)
                {
                    spr_stars[i].GetComponent<Delay>().enabled = false;
                }
                spr_stars[i].transform.FindChild("eff_UI_star").gameObject.SetActive(false);
            }


            if(this.refreshCount > 1)
            {
                enterLevelObj.transform.FindChild("go_MaxLevelAperture").gameObject.SetActive(false);
                nextLevelObj = GetPointObjByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum + 1);
                GameObject eff_role_light = curPointTransform.FindChild("eff_role_light").gameObject;
                eff_role_light.SetActive(true);
                GameObject role_CT = curPointTransform.FindChild("role_CT").gameObject;
                Animation anim = role_CT.GetComponent<Animation>();
                anim.Play("eff_role_go");
                isPlayRoleHeadAni = true;
                Invoke("PlayRoleHeadGoOverCallBack", 1);
            }
            else
            {
                PlayCurPointCTAni();
                isCanShowFinger = true;
                ShowFinger();
            }
            // The star flag ends here; the marker flag may stay set until DelayControl.
            isPlayStarAni = false;
        }
        //播放角色头像去下一个关卡动画结束
        public void PlayRoleHeadGoOverCallBack()
        {
            // Hides the marker on the played point. If the highest passed level is the last one,
            // the marker reappears there with its aperture. Otherwise it appears on the next point
            // with the player's head and light, and the played point shows the head of the first
            // other user whose level reached equals the highest passed level. The record callback
            // follows after 1 s.
            Transform curPointTransform = enterLevelObj.transform;
            GameObject goPoint = curPointTransform.FindChild("role_CT").gameObject;
            goPoint.SetActive(false);
            MusicManage.PlayMusicByNum("goldup",-1);
            curPointTransform.FindChild("eff_role_light").gameObject.SetActive(false);
            
            int levelIndex = BY_GoldenMinerData.GetLevelIndexByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum);
            //判断当前关卡是否为最后一个关卡，若是则重新显示当前关卡的角色头像并开启光圈
            if(levelIndex == BY_GoldenMinerData.GetAllLevelData().Count - 1)
            {
                GameObject role_CT = curPointTransform.FindChild("role_CT").gameObject;
                role_CT.SetActive(true);
                role_CT.GetComponent<UISprite>().alpha = 255;
                Animation anim = role_CT.GetComponent<Animation>();
                // PlayQueued starts the looping marker animation after the appear animation ends.
                anim.Play("eff_role_chuxian");
                anim.PlayQueued("eff_role_CT");
                Vector3 temp = enterLevelObj.transform.localPosition;
                curPointTransform.FindChild("go_MaxLevelAperture").gameObject.SetActive(true);
            }
            else
            {
                Transform nextPointTransform = nextLevelObj.transform;
                GameObject goNextPoint = nextPointTransform.FindChild("go_Point").gameObject;
                UISprite nextPoint_spr_Point = goNextPoint.transform.FindChild("spr_Point").GetComponent<UISprite>();
                GameObject role_CT = nextPointTransform.FindChild("role_CT").gameObject;
                UITexture head_icon_UITexture = role_CT.transform.FindChild("role_tex").GetComponent<UITexture>(); 
                head_icon_UITexture.mainTexture = mainHeadPicture;
                nextPointTransform.FindChild("eff_role_light").gameObject.SetActive(true);
                role_CT.GetComponent<UISprite>().alpha = 255;
                role_CT.SetActive(true);
                Animation anim = role_CT.GetComponent<Animation>();
                anim.Play("eff_role_chuxian");
                anim.PlayQueued("eff_role_CT");
                //播放正常的到下一个关卡动画
                GameObject curRole_CT = curPointTransform.FindChild("role_CT").gameObject;
                UITexture curRole_tex = curRole_CT.transform.FindChild("role_tex").GetComponent<UITexture>(); 
                bool isHas = false;
                for (int i = 0; i < BY_GoldenMinerData.list_friendData.Count; i++)
                {
                    if (BY_GoldenMinerData.list_friendData[i][0] != global::Happy_BuYu.GlobalVO.BY_GlobalData.m_iUserId && BY_GoldenMinerData.list_friendData[i][2] == BY_GoldenMinerData.m_MinerPassMaxLevelNum)
                    {
                        isHas = true;
                        global::Friend ef = global::FriendManage.GetRankFriendById(BY_GoldenMinerData.list_friendData[i][0]);
                        if (ef != null)
                        {
                                global::FriendManage.DownloadFriendHead(ef.headIconUrl, "MinerFriends" + ef.userID, curRole_tex, null, false);
                        }
                        break;
                    }
                }
                if (isHas)
                {
                    GameObject curRole = curPointTransform.FindChild("role_CT").gameObject;
                    curRole.GetComponent<UISprite>().alpha = 255;
                    curRole.SetActive(true);
                    var curAnim = curRole.GetComponent<Animation>();
                    curAnim.Play("eff_role_chuxian");
                }
                Vector3 temp = Vector3.zero;
                PicLib.SetUISpriteByNum(nextPoint_spr_Point, "by_xxwf_tt_zztz_pot", true, 0, 0);
                nextPointTransform.FindChild("go_MaxLevelAperture").gameObject.SetActive(true);
                nextPointTransform.FindChild("baoxiang_spr").gameObject.SetActive(false);
            }
            Invoke("PlayNewRecordAniOverCallBack", 1f);
        }
        //当播放新纪录动画结束
        public void PlayNewRecordAniOverCallBack()
        {
            // Ends the result chain. With a next point, it turns off that point's light and either
            // opens a pending award after 1 s and unblocks input after 2 s, returning early, or
            // opens the next entry alert. In the other cases a sound plays and input unblocks
            // after 0.5 s.
            if(nextLevelObj != null)
            {
                nextLevelObj.transform.FindChild("eff_role_light").gameObject.SetActive(false);
                if(global::Happy_BuYu.Lobby.UI_ShowAwardUI05.AwardData != null)
                {
                    Invoke("OpenAward", 1);
                    Invoke("DelayControl", 2);
                    return;
                }
                OpenNextEntryAlert();
            }
            MusicManage.PlayMusicByNum("goldup",-1);
            Invoke("DelayControl", 0.5f);
        }
        /// <summary>
        /// Takes the pending award and clears the static so it isn't shown twice; the map is passed
        /// as the source.
        /// </summary>
        private void OpenAward()
        {
            global::Happy_BuYu.Lobby.UI_ShowAwardUI05.ExParam exParam;
            exParam = new global::Happy_BuYu.Lobby.UI_ShowAwardUI05.ExParam();
            exParam.arr_Award = global::Happy_BuYu.Lobby.UI_ShowAwardUI05.AwardData;
            exParam.fromType = global::Happy_BuYu.Lobby.UI_ShowAwardUI05.FromType.FromType_MinerMap;
            global::Happy_BuYu.Lobby.UI_ShowAwardUI05.AwardData = null;
            global::Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_MinerMapAward, exParam);
        }
        /// <summary>
        /// Invoked by name; re-enables the input blocked by isPlayRoleHeadAni.
        /// </summary>
        public void DelayControl()
        {
            isPlayRoleHeadAni = false;
        }
        //给头像添加动画
        public void PlayCurPointCTAni()
        {
            // Puts the marker on the level after the highest passed one, or on the highest passed
            // one when the next has no loaded point.
            GameObject go = GetPointObjByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum + 1);
            if(go)
            {
                LevelObjPlayRoleCT(go);
            }
            else
            {
                go = GetPointObjByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum);
                if(go)
                {
                    LevelObjPlayRoleCT(go);
                }
            }
        }

        /// <summary>
        /// Activates the given point's role object and plays the looping marker animation on it.
        /// </summary>
        private void LevelObjPlayRoleCT(GameObject obj)
        {
            GameObject go = obj.transform.FindChild("role_CT").gameObject;
            go.SetActive(true);
            Animation anim = go.GetComponent<Animation>();
            anim.Play("eff_role_CT");
        }
        
        /// <summary>
        /// Returns the loaded point for 1-based level number num. It parses the index after the
        /// last underscore of each child name and adds 1, so point_-1 reads as 0. It returns null
        /// when num exceeds the level manager's count or the point is on none of the three pages.
        /// Every child of a page parent must end in _ followed by an integer.
        /// </summary>
        public GameObject GetPointObjByNum(int num)
        {
            GameObject goPoint = null;
            if(num <= UI_MinerModeSelect.self.levelManage.lisLevels.Count)
            {
                for(int i = 0; i < parentArr.Length; i++)
                {
                    // Slots with a negative page or a page above customPageMax are skipped.
                    if(pageArr[i] < 0 || pageArr[i] > customPageMax)
                    {
                        continue;
                    }
                    for(int j = 0; j < parentArr[i].childCount; j++)
                    {
                        string str = parentArr[i].GetChild(j).name;
                        int lastIndex = str.LastIndexOf("_") + 1;
                        int targetNum = int.Parse(str.Substring(lastIndex, str.Length  -  lastIndex)) + 1;
                        if(targetNum == num)
                        {
                            goPoint = parentArr[i].GetChild(j).gameObject;
                            break;
                        }
                    }
                    if(goPoint != null)
                    {
                        break;
                    }
                }
            }
            return goPoint;
        }

        public void OpenNextEntryAlert()
        {
            // The += in the argument advances curLevelIndex before the lookup: 4 becomes 5, and
            // level index 5 is read.
            int nextLevelNum = BY_GoldenMinerData.GetLevelNumByIndex(curLevelIndex +=1);
            if(nextLevelNum > 0)
            {
                UI_MinerModeSelect.self.levelManage.curLevel = UI_MinerModeSelect.self.levelManage.GetLevelObjByNum(nextLevelNum);
                UpdateEnterLevelObjToNextLevelObj();
            }
            // The alert opens only if the accumulated stars meet the current level's condition,
            // which stays the old level when the lookup isn't positive.
            if(BY_GoldenMinerData.m_MinerAccumulateStar >= UI_MinerModeSelect.self.levelManage.curLevel.openCond)
            {
                global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerEntryAlert, null, 0f, 0f);
            }
        }

        /// <summary>
        /// Builds the three pages and centres the map on the player's next level. Slots are reset
        /// to the inspector textures with pages 1, 2 and 3 and placed from leftx one width apart.
        /// Pools are created once per texture and kept across calls.
        /// </summary>
        public void SetMapPointPos(bool isSetPoint)
        {
            copymapTextureArr[0] = copymapTexture;
            copymapTextureArr[1] = copymapTexture02;
            copymapTextureArr[2] = copymapTexture03;
            for(int i = 0; i < copymapTextureArr.Length; i++)
            {
                copymapTransformArr[i] = copymapTextureArr[i].transform;
                copymapBoxColliderArr[i] = copymapTextureArr[i].GetComponent<BoxCollider>();
                parentArr[i] = copymapTransformArr[i].FindChild("tf_parent");
                parentArr[i].GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 6;
                if(!pointDictionary.ContainsKey(copymapTextureArr[i]))
                {
                    pointDictionary.Add(copymapTextureArr[i], new List<GameObject>());
                }
                pageArr[i] = i + 1;
            }
            copymapTexture_w = copymapTexture.width;
            pageCount = BY_GoldenMinerData.pointXArr.Length;
            Vector3 tempVec;
            tempVec.y = 0;
            tempVec.z = 0;
            for(int i = 0; i < copymapTransformArr.Length; i++)
            {
                tempVec.x = leftx + copymapTexture_w * i;
                copymapTransformArr[i].localPosition = tempVec;
            }
            int allLevelCount = BY_GoldenMinerData.GetAllLevelData().Count;
            // Ceiling of levels / pageCount: 25 levels with pageCount 10 give 3 pages, and 20 give
            // 2.
            customPageMax = allLevelCount % (pageCount) == 0 ? (allLevelCount / pageCount) : (allLevelCount / pageCount + 1);
            // rightx = leftx - (w - W) + 720W/H - W, with W and H the screen size. With leftx
            // 2070, texture width 3000 and a 1280×720 screen: 2070 - 1720 + 1280 - 1280 = 350.
            rightx = leftx - (copymapTexture_w - GlobalVO.BY_GlobalData.w_Screen) + 720 * (GlobalVO.BY_GlobalData.w_Screen) / (GlobalVO.BY_GlobalData.h_Screen) - GlobalVO.BY_GlobalData.w_Screen;
            // The first swap makes page 1 the middle at x = leftx and lays it out without friend
            // downloads, so a point exists to measure below.
            SetMiddlePage(0, isSetPoint, false);
            int pointPosNum = 0;
            // Target index: the level after the highest passed one, or the highest passed one when
            // that is the last level. A negative result becomes 0.
            int levelIndex = BY_GoldenMinerData.GetLevelIndexByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum);
            if(levelIndex != BY_GoldenMinerData.GetAllLevelData().Count - 1)
            {
                pointPosNum = BY_GoldenMinerData.GetLevelIndexByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum + 1);
                if(pointPosNum < 0)
                   pointPosNum = 0;
            }
            else
            {
                pointPosNum = levelIndex;
            }
            // Pages are set for the target; for example, index 23 with pageCount 10 gives page 3,
            // position 3. The point measured below is the page-1 point at that same position,
            // which shares its layout, so the shift can be taken before the target page is loaded.
            pageArr[1] = pointPosNum / pageCount + 1;
            pageArr[0] = pageArr[1] - 1;
            GameObject goPoint = (pointDictionary[copymapTextureArr[1]])[pointPosNum % pageCount];
            tempVec.z = 0;
            // Shifts the map left by how far that point's screen x lies right of the screen
            // centre, plus 10, then clamps to the page bounds as MapMove does.
            tempVec.x = leftx - (Sdk.Tools.GetWidgetScreenPos(goPoint.transform).x - GlobalVO.BY_GlobalData.w_Screen/2) - 10;

            if(pageArr[0] <= 0 && tempVec.x > leftx)
            {
                tempVec.x = leftx;
            }               
            if(pageArr[1] >= customPageMax && tempVec.x < rightx)
            {
                tempVec.x = rightx;
            }
            // Points low on the texture move the map to bottomy and high ones to upy; all others
            // centre it at 0.
            if(goPoint.transform.localPosition.y < -200)
            {
                tempVec.y = bottomy;
            }
            else if(goPoint.transform.localPosition.y > 150)
            {
                tempVec.y = upy;
            }
            else
            {
                tempVec.y = 0;
            }
            copymapTransformArr[1].localPosition = tempVec;
            // Passing 1 swaps nothing; it renumbers the neighbours around the target page and lays
            // out all three pages with friend heads.
            SetMiddlePage(1, isSetPoint, true);
        }
        /// <summary>
        /// Shows the finger on the point after the highest passed level while that level is below
        /// 10 and its point is loaded.
        /// </summary>
        public void ShowFinger()
        {
            if(UI_MinerMap.self != null)
            {
                if(BY_GoldenMinerData.m_MinerPassMaxLevelNum < 10)
                {
                    GameObject endLevelObj = GetPointObjByNum(BY_GoldenMinerData.m_MinerPassMaxLevelNum + 1);
                    if(endLevelObj != null)
                    {
                        Transform nextPointTransform = endLevelObj.transform;
                        GameObject go_ClickFinger = nextPointTransform.FindChild("tm_Finger").gameObject;
                        go_ClickFinger.SetActive(true);
                    }
                }
            }
        }
        
        /// <summary>
        /// With true, it keeps the diamond, coupon, energy and head items and moves the first three
        /// into the map layout. It remembers the diamond and coupon positions and the diamond
        /// background width, and hides and lists every other active child. With false, it restores
        /// those values, hides the energy item, reactivates the hidden children and drops both
        /// lists, which the null check recreates next time.
        /// </summary>
        public void ShowOrHideTopBar(bool isShow)
        {
            if(hideList == null)
            {
                hideList = new List<GameObject>();
                showList = new List<GameObject>();
            }
            if(isShow)
            {
                for(int i = 0; i < global::UI_Lb_Top.self.transform.childCount; i++)
                {
                    Transform tempTransform = global::UI_Lb_Top.self.transform.GetChild(i);
                    if(tempTransform.name.Equals("tm_Diamond"))
                    {
                        rememberGoldVPos = tempTransform.localPosition;
                        Transform bgGoldTransform = tempTransform.FindChild("spr_DiamondBg").transform;
                        rememberDiamondBgVPos = bgGoldTransform.localPosition;
                        rememberDiamondWidth = bgGoldTransform.GetComponent<UISprite>().width;
                        bgGoldTransform.localPosition = Sdk.Tools.GetVector3(bgGoldTransform.localPosition.x, bgGoldTransform.localPosition.y, bgGoldTransform.localPosition.z);
                        bgGoldTransform.GetComponent<UISprite>().width = 165;
                        tempTransform.localPosition = Sdk.Tools.GetVector3(-183, tempTransform.localPosition.y, tempTransform.localPosition.z);
                        showList.Add(tempTransform.gameObject);
                        continue;
                    }
                    if(tempTransform.name.Equals("tm_Coupon"))
                    {
                        rememberDiamondVPos = tempTransform.localPosition;
                        tempTransform.localPosition = new Vector3(45, tempTransform.localPosition.y, tempTransform.localPosition.z);
                        showList.Add(tempTransform.gameObject);
                        continue;
                    }
                    if(tempTransform.name.Equals("tm_TiLi"))
                    {
                        tempTransform.localPosition = new Vector3(240, tempTransform.localPosition.y, tempTransform.localPosition.z);
                        UI_MinerEnergy.AddAO_TiLiClassToTiliObj(tempTransform.gameObject);
                        showList.Add(tempTransform.gameObject);
                        continue;
                    }
                    if(tempTransform.name.Equals("tm_RoleHead"))
                    {
                        showList.Add(tempTransform.gameObject);
                        continue;
                    }
                    if(tempTransform.gameObject.activeSelf)
                    {
                        tempTransform.gameObject.SetActive(false);
                        hideList.Add(tempTransform.gameObject);
                    }
                } 
            }
            else
            {
                for(int i = 0; i < showList.Count; i++)
                {
                    Transform tempTransform = showList[i].transform;
                    if(tempTransform.name.Equals("tm_Diamond"))
                    {
                        tempTransform.localPosition = rememberGoldVPos;
                        Transform bgGoldTransform = tempTransform.FindChild("spr_DiamondBg").transform;
                        bgGoldTransform.localPosition = rememberDiamondBgVPos;
                        bgGoldTransform.GetComponent<UISprite>().width = rememberDiamondWidth;
                        continue;
                    }
                    if(tempTransform.name.Equals("tm_Coupon"))
                    {
                        tempTransform.localPosition = rememberDiamondVPos;
                        continue;
                    }
                    if(tempTransform.name.Equals("tm_TiLi"))
                    {
                        UI_MinerEnergy.self.HideTiLi();
                        continue;
                    }
                }
                for(int i = 0; i < hideList.Count; i++)
                {
                    Transform tempTransform = hideList[i].transform;
                    tempTransform.gameObject.SetActive(true);
                }
                hideList = null;
                showList = null;
            }
        }
        
        /// <summary>
        /// Back action, ignored during animations, teaching or loading. From the map it leaves;
        /// from the entry alert it closes the alert and returns to the map state. From prop choice
        /// it closes the prop panel and leaves the state unchanged. The playing state gets no
        /// action.
        /// </summary>
        public void ExitCopyMap()
        {
            if(isPlayStarAni || isPlayRoleHeadAni || UI_ClassicMinerTeach.DoTeaching || isExeProgress)
            {
                return;
            }
            if(curMapState == MapState.MAPSTATE_MAP)
            {
                LeaveMap();
                return;
            }
            if(curMapState == MapState.MAPSTATE_ENTRYALERT)
            {
                global::Happy_BuYu.GlobalVO.UIManager.HideUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerEntryAlert);
                curMapState = MapState.MAPSTATE_MAP;
                return;
            }
            if(curMapState == MapState.MAPSTATE_CHOICEPROP)
            {
                global::Happy_BuYu.GlobalVO.UIManager.HideUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MineProp);
                return;
            }
        }

        /// <summary>
        /// Returns from a game to the map: hides the game and resets the state to map. It then
        /// re-applies the lobby hiding, shows the finger and marker, reopens the background and
        /// activates the map.
        /// </summary>
        public void activeExitGame()
        {
            BY_MinerGame.HideUI();
            curMapState = MapState.MAPSTATE_MAP;
            SetOtherInterface();
            isCanShowFinger = true;
            ShowFinger();
            PlayCurPointCTAni();
            global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerBg, null, 0, 0);
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Builds ranking data from list_friendData. It adds the player's row [id, score, highest
        /// passed level, 0, 5] when a level has been passed and sorts the rows by score. It
        /// collects the ids of unknown friends with a positive score and fills a window of up to
        /// three rows around the player and the top-three list. It then opens the rank panel,
        /// continues loading the map or requests the missing friend info.
        /// </summary>
        public static void SetFriendRankData()
        {
            int[] myData = new int[5];
            myData[0] = BY_GlobalData.m_iUserId;
            if (self != null)
            {
                // The score comes from the current level only while a map instance and a current
                // level exist; otherwise it is 0.
                if(UI_MinerModeSelect.self.levelManage.curLevel != null)
                {
                    myData[1] = UI_MinerModeSelect.self.levelManage.curLevel.mLevelScore;
                }
                else
                {
                    myData[1] = 0;
                }
            }
            else
            {
                myData[1] = 0;
            }
            myData[2] = BY_GoldenMinerData.m_MinerPassMaxLevelNum;
            myData[3] = 0;
            myData[4] = 5;
            if(myData[2] > 0)
            {
                BY_GoldenMinerData.list_friendData.Add(myData);
            }
            // Window size is min(3, row count), taken after the player's row is added.
            int topMaxNum = 0;
            if (BY_GoldenMinerData.list_friendData.Count > 3)
            {
                topMaxNum = 3;
            }
            else
            {
                topMaxNum = BY_GoldenMinerData.list_friendData.Count;
            }
            // Sort is descending by score [1], so index 0 holds the highest score; tied rows have
            // no guaranteed order.
            BY_GoldenMinerData.list_friendData.Sort((int[] a, int[] b) =>
            {
                return b[1].CompareTo(a[1]);
            });
            string url = string.Empty;
            BY_GoldenMinerData.m_FriendMyRankDataArr = null;
            BY_GoldenMinerData.m_FriendMyRankDataArr = new int[topMaxNum][];
            for (int i = 0; i < BY_GoldenMinerData.list_friendData.Count; i++)
            {
                // Only rows with a positive score are processed, the player's own row included.
                if (BY_GoldenMinerData.list_friendData[i][1] > 0)
                {
                    if (BY_GoldenMinerData.list_friendData[i][0] != global::Happy_BuYu.GlobalVO.BY_GlobalData.m_iUserId)
                    {
                        global::Friend ef = global::FriendManage.GetRankFriendById(BY_GoldenMinerData.list_friendData[i][0]);
                        // Ids of friends not yet known are joined with commas into the request
                        // string.
                        if (ef == null)
                        {
                            if (i == 0)
                            {
                                url += BY_GoldenMinerData.list_friendData[i][0];
                            }
                            else
                            {
                                url = url + "," + BY_GoldenMinerData.list_friendData[i][0];
                            }
                        }
                    }
                    // Window around the player: at the top, the player and the next two; at the
                    // bottom, the last three or fewer; otherwise the row above, the player and the
                    // row below. Each filled entry then gets [3] = i + j, so with the player at i
                    // = 4, rows 3, 4 and 5 get 4, 5 and 6.
                    if (BY_GoldenMinerData.list_friendData[i][0] == myData[0])
                    {
                        if (i == 0)
                        {
                            BY_GoldenMinerData.m_FriendMyRankDataArr[0] = BY_GoldenMinerData.list_friendData[i];
                            if (i + 1 < BY_GoldenMinerData.list_friendData.Count && BY_GoldenMinerData.list_friendData[i+1][1] > 0)
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[1] = BY_GoldenMinerData.list_friendData[i + 1];
                            }
                            if (i + 2 < BY_GoldenMinerData.list_friendData.Count && BY_GoldenMinerData.list_friendData[i+2][1] > 0)
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[2] = BY_GoldenMinerData.list_friendData[i + 2];
                            }
                        }
                        else if (i == BY_GoldenMinerData.list_friendData.Count - 1)
                        {
                            if (BY_GoldenMinerData.list_friendData.Count > 2)
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[2] = BY_GoldenMinerData.list_friendData[i];
                                BY_GoldenMinerData.m_FriendMyRankDataArr[1] = BY_GoldenMinerData.list_friendData[i - 1];
                                BY_GoldenMinerData.m_FriendMyRankDataArr[0] = BY_GoldenMinerData.list_friendData[i - 2];
                            }
                            else if (BY_GoldenMinerData.list_friendData.Count > 1)
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[1] = BY_GoldenMinerData.list_friendData[i];
                                BY_GoldenMinerData.m_FriendMyRankDataArr[0] = BY_GoldenMinerData.list_friendData[i - 1];
                            }
                            else
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[0] = BY_GoldenMinerData.list_friendData[i];
                            }

                        }
                        else
                        {
                            if (i + 1 < BY_GoldenMinerData.list_friendData.Count && BY_GoldenMinerData.list_friendData[i+1][1] > 0)
                            {
                                BY_GoldenMinerData.m_FriendMyRankDataArr[2] = BY_GoldenMinerData.list_friendData[i + 1];
                            }
                            BY_GoldenMinerData.m_FriendMyRankDataArr[1] = BY_GoldenMinerData.list_friendData[i];
                            BY_GoldenMinerData.m_FriendMyRankDataArr[0] = BY_GoldenMinerData.list_friendData[i - 1];
                        }
                        if (BY_GoldenMinerData.m_FriendMyRankDataArr != null)
                        {
                            for (int j = 0; j < BY_GoldenMinerData.m_FriendMyRankDataArr.Length; j++)
                            {
                                if (BY_GoldenMinerData.m_FriendMyRankDataArr[j] != null)
                                {
                                    BY_GoldenMinerData.m_FriendMyRankDataArr[j][3] = i + j;
                                }
                            }
                        }
                    }
                }
            }
            // Top three with a positive score, each given [3] = i + 1. The window holds the same
            // row arrays, so this also rewrites [3] of any window entry among the first three.
            BY_GoldenMinerData.m_FriendTopThreeRankDataArr = null;
            for (int i = 0; i < topMaxNum; i++)
            {
                if (BY_GoldenMinerData.list_friendData[i][1] > 0)
                {
                    BY_GoldenMinerData.m_FriendTopThreeRankDataArr = Sdk.Tools.addToIntArr2(BY_GoldenMinerData.m_FriendTopThreeRankDataArr, BY_GoldenMinerData.list_friendData[i]);
                    BY_GoldenMinerData.list_friendData[i][3] = i + 1;
                }
            }

            // With every friend known: if the friend UI was requested, the rank panel opens when a
            // top three exists. Otherwise the loading bar moves to 0.6 and map data is fetched.
            if (url.Equals(string.Empty))
            {
                if (UI_MinerModeSelect.self.isOpenFriendUI)
                {
                    if (BY_GoldenMinerData.m_FriendTopThreeRankDataArr != null && BY_GoldenMinerData.m_FriendTopThreeRankDataArr.Length > 0)
                    {
                        global::Happy_BuYu.GlobalVO.UIManager.OpenUI(global::Happy_BuYu.GlobalVO.BY_UIName.UI_MinerFriendRankGo);
                    }
                }
                else
                {
                    UI_Loading.SetProgress(0.6f, false);
                    UI_MinerModeSelect.self.GetMapDataAndOpen();
                }
            }
            else
            {
                // Otherwise the missing friends are requested by their id list.
                BY_MinerNetSender.SendMinerGetFriendInfo(url);
            }
        }
    }
}
