/*
 * Drives the tutorial's full-screen bomb fish. While the fish is alive, NormalUpdate holds a fixed
 * rotation and clears m_bExpolorId. HandleDrop can set that flag again when the dead-fish record
 * shows the bomb prop. Once dead, DeadUpdate counts frames: frame 1 places a UI explosion effect
 * over the fish, and frame 25 calls Explosion. Explosion only continues for the local player's
 * seat with the flag set, collects fish inside a screen-scaled radius and builds a bomb request
 * followed by one record per fish. Destruction comes after the per-type death time plus the effect
 * time, and Destory removes the effect object.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;
namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 描述：全屏炸弹附带逻辑
    /// </summary>
    public class Teach_AllScreenBomb : Teach_FishBase
    {
        /// <summary>
        /// Prefab instantiated by PlayBombAnimToUI on the first dead frame.
        /// </summary>
        public const string m_assetPath = "Game/effect/fish/prefab/eff_dead_29_UI";

        /// <summary>
        /// Used only to build the death sound name, giving "fishdead_29".
        /// </summary>
        const int BOMB_FISH_TYPE = 29;
        /// <summary>
        /// Prop ID that marks the bomb: HandleDrop skips it as a normal drop and instead sets
        /// m_bExpolorId, and Explosion puts it in sPropId.
        /// </summary>
        const int BOMB_PROP_ID = 321;
        /// <summary>
        /// The check runs before each add with "&gt;", so the list can reach 31 entries. That still
        /// fits the 5 low bits that POS_SHIFT leaves for the count.
        /// </summary>
        const int DEAD_FISH_NUM_MAX = 30;
        /// <summary>
        /// The seat goes above the low 5 bits and the fish count goes in them. For example, seat 2
        /// with 7 fish gives (2 &lt;&lt; 5) | 7 = 71.
        /// </summary>
        const int POS_SHIFT = 5;

        /// <summary>
        /// Created on dead frame 1 and destroyed together with the fish in Destory.
        /// </summary>
        public GameObject m_explsionObj = null;
        /// <summary>
        /// 全屏炸弹爆炸半径
        /// </summary>
        public int m_iRadius = 1000;
        /// <summary>
        /// 全屏炸弹爆炸相关的动画特效时间
        /// </summary>
        public int m_iExplosionEffTime = 60;
        /// <summary>
        /// 是否刷新出了道具 尤其是道具包有炸弹需要特殊处理
        /// </summary>
        public bool m_bExpolorId = false;
        /// <summary>
        /// Looked up by name on first use in PlayBombAnimToUI, then cached for later deaths of this
        /// instance.
        /// </summary>
        Camera threeCamera = null;
        protected override void NormalUpdate()
        {
            Vector3 fishorgin = m_pFishBodyInfo.transform.position;

            base.NormalUpdate();
            // Set after base.NormalUpdate so this fixed angle replaces whatever rotation the base
            // update applied.
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0, 96, 13));
            // Cleared on every normal frame, so only a drop handled after the last normal update
            // leaves the flag set for Explosion.
            m_bExpolorId = false;
        }
        public override void DeadUpdate()
        {
            //旋转相关的东西死亡不再旋转 死亡下落到某处在爆炸 或者是下落的同时堆加旋转速度
            m_iCurDeadTime++;

            // The fish lives past its type's death time by m_iExplosionEffTime frames. For
            // example, a death time of 40 destroys it on frame 100.
            if (m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType] + m_iExplosionEffTime)
            {
                m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                Destory(true);
            }
            else if (m_iCurDeadTime == 1)
            {
                // Runs once, on the first dead frame; Explosion follows at frame 25 in the branch
                // below.
                PlayBombAnimToUI();
            }
            else if (m_iCurDeadTime == 25)
            {
                //炸弹爆炸
                Explosion();
            }

        }

        /// <summary>
        /// 播放爆炸动画
        /// </summary>
        private void PlayBombAnimToUI()
        {
            if (threeCamera == null)
            {
                threeCamera = GameObject.Find("FishThreeCamera").GetComponent<Camera>();
            }
            // The effect is parented to the drop panel with unit scale and the panel's layer, so
            // it renders with the UI rather than the fish camera.
            m_explsionObj = Instantiate(PokerCommon.Util.AssetUtil.GetAsset(m_assetPath)) as GameObject;
            m_explsionObj.transform.parent = BY_DropPanel.self.transform;
            m_explsionObj.transform.localScale = Vector3.one;
            Sdk.Tools.setLayerRecursively(m_explsionObj, BY_DropPanel.self.gameObject.layer);
            //根据鱼的世界坐标转屏幕坐标在转UI坐标调整爆炸效果的位置
            Vector3 tempVec = threeCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            // Screen points start at the bottom-left corner; subtracting half the screen size
            // makes the origin the centre, matching the panel's local space. On a 1280x720 screen,
            // point (960, 540) becomes (320, 180).
            tempVec.x -= GlobalVO.BY_GlobalData.w_Screen / 2;
            tempVec.y -= GlobalVO.BY_GlobalData.h_Screen / 2;
            m_explsionObj.transform.localPosition = tempVec;
            m_explsionObj.SetActive(true);
        }

        private void Explosion()
        {
            // The sound plays before the seat and flag checks, so every client hears it.
            PokerCommon.Music.MusicManage.PlayMusicByNum("fishdead_" + BOMB_FISH_TYPE, -1);
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            // m_iDeadPos comes from HandleDead; only the seat that matches it goes on to build the
            // request.
            if (m_iDeadPos != player.m_iTableNumExtra)
            {
                return;
            }
            //道具包里面没有含炸弹就不发炸弹的消息 当然这个存在延时显示的问题
            if (m_bExpolorId == false)
            {
                // Stops here unless HandleDrop found the bomb prop in this fish's drop record.
                return;
            }
            List<Teach_FishBase> deadFishes = new List<Teach_FishBase>();
            List<Teach_FishBase> fishes = Teach_FishContain.m_instance.m_lisFishs;
            // The hit centre is taken in gun-camera screen space, the same space as the radius
            // below.
            Vector3 screenPos = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            CollisionPoint point = new CollisionPoint();         //鱼的爆炸点 也是技能的被击点
            point.x = (int)screenPos.x;
            point.y = (int)screenPos.y;
            // Scales the radius from a 1200-wide reference, multiplying before the integer
            // division. On a 1920-wide screen, 1000 becomes 1600.
            int radius = m_iRadius * GlobalVO.BY_GlobalData.w_Screen / 1200;
            for (int i = 0; i < fishes.Count; i++)
            {
                // Stops scanning once the cap is passed; fish later in the list are never tested.
                if (deadFishes.Count > DEAD_FISH_NUM_MAX)
                {
                    //最大击杀数目
                    break;
                }
                Teach_FishBase fish = fishes[i];
                // Fish types that IsOutAOE reports are never collected, whatever their distance.
                if (BY_GameGlobalParam.IsOutAOE(fish.m_iFishType))
                {
                    //需要排除的鱼
                    continue;
                }
                // Tests the fish's collision shape against the circle, so a fish partly inside can
                // count.
                if (BY_FishCollision.PtInCircle(fish.GetCollision(), point, radius))
                {
                    deadFishes.Add(fish);
                }
            }
            //攻击数目限制一起完成
            int bombLevle = Teach_ShotContain.m_instance.GetShotLevlByID(Teach_ShotContain.m_instance.m_ShotId);   //全屏炸弹的特殊炮等级
            // Header for the bomb request; the per-fish records follow it in objLst.
            BombFishReq tmp = new BombFishReq();

            tmp.cMsgType = (byte)EnumNetMsg.RequestShotBombFish;
            tmp.cShotId = (byte)player.GetShotMainID();
            tmp.sPropId = BOMB_PROP_ID;
            // Packs seat and count into one byte. For example, seat 3 with 31 fish gives 96 | 31 =
            // 127.
            tmp.cPosAndcNum = (byte)((player.m_iTableNumExtra << POS_SHIFT) | deadFishes.Count);//8个数目加 5个id;
            // Power is the level of the shot whose ID is the shot container's current m_ShotId.
            tmp.cPower = (byte)bombLevle;
            // Holds the header first, then one UdpShotDeadFishInfoDef per collected fish, in
            // collection order.
            List<object> objLst = new List<object>();
            objLst.Add(tmp);
            for (int i = 0; i < deadFishes.Count; i++)
            {
                UdpShotDeadFishInfoDef deadFishInfo = new UdpShotDeadFishInfoDef();
                deadFishInfo.sFishType = (ushort)deadFishes[i].m_iFishType;
                deadFishInfo.iFishMainID = (uint)deadFishes[i].m_iMainID;
                deadFishInfo.cFishSubID = (byte)deadFishes[i].m_iSubID;
                deadFishInfo.cExtraInfo = 0;

                objLst.Add(deadFishInfo);
            }
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            BY_GameTableItem gameTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            base.HandleDead(bMan, iExtraMoney);

            // Read after base.HandleDead runs; it stores the table item's m_iLastPos for the seat
            // check in Explosion.
            m_iDeadPos = gameTableItem.m_iLastPos;
        }

        /// <summary>
        /// 全屏炸弹掉落策略和其他炮的掉落逻辑不一致 如果有炸弹则本轮不掉落
        /// </summary>
        /// <param name="iExtraMoney"></param>
        protected override void HandleDrop(int iExtraMoney)
        {
            BY_GameTableItem gameTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            PropGeneralInfo datInfo = null;
            Vector3 pos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            // Maps the screen point into a 1200x720 space centred on zero. On a 1920x1080 screen,
            // (960, 540) gives (600 - 600, 360 - 360) = (0, 0).
            pos = new Vector3(pos.x * 1200 / GlobalVO.BY_GlobalData.w_Screen - 600, pos.y * 720 / GlobalVO.BY_GlobalData.h_Screen - 360, 0);

            // Searches the table's last dead-fish list for the entry matching this fish's main and
            // sub IDs; the break at the end stops after the first match.
            List<LogicFishDeadInfo> lisDeadInfo = gameTableItem.m_lisLastDeadFishInfo;
            for (int i = 0; i < lisDeadInfo.Count; i++)
            {
                if (lisDeadInfo[i].iMainID == m_iMainID && lisDeadInfo[i].iSubID == m_iSubID)
                {
                    // An ID of 0 means the slot is empty; the bomb prop is left out here and
                    // handled below.
                    if (lisDeadInfo[i].iPropOneId != 0 && lisDeadInfo[i].iPropOneId != BOMB_PROP_ID)// && 排除道具中的炸弹道具
                    {
                        // Entries come from a pool through GetIdlePropGeneral and are handed back
                        // with AddPropGeneralInfo.
                        datInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                        datInfo.iPos = gameTableItem.m_iLastPos;
                        datInfo.position = pos;
                        datInfo.iPropId = lisDeadInfo[i].iPropOneId;
                        datInfo.iPropNum = lisDeadInfo[i].iPropOneNum;
                        datInfo.iShotId = gameTableItem.m_iLastShotId;
                        datInfo.iClickId = lisDeadInfo[i].iPropOneClickId;
                        datInfo.m_bDisplayGoldNum = false;
                        datInfo.m_iExtraData = lisDeadInfo[i].sPropID1Extra;
                        datInfo.iFishType = lisDeadInfo[i].iFishType;

                        Teach_GameContain.Instance().AddPropGeneralInfo(datInfo);
                    }

                    // Same rules as the first prop, but placed 100 units to the right so the two
                    // drops do not overlap.
                    if (lisDeadInfo[i].iPropTwoId != 0 && lisDeadInfo[i].iPropTwoId != BOMB_PROP_ID )
                    {
                        datInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                        datInfo.iPos = gameTableItem.m_iLastPos;
                        datInfo.position = pos + new Vector3(100, 0, 0);
                        datInfo.iPropId = lisDeadInfo[i].iPropTwoId;
                        datInfo.iPropNum = lisDeadInfo[i].iPropTwoNum;
                        datInfo.iShotId = gameTableItem.m_iLastShotId;
                        datInfo.iClickId = lisDeadInfo[i].iPropTwoClickId;
                        datInfo.m_bDisplayGoldNum = false;
                        datInfo.m_iExtraData = lisDeadInfo[i].sPropID2Extra;
                        // Only this second-prop entry sets m_bIsDelayShow; the other two entries
                        // keep the value GetIdlePropGeneral returned.
                        datInfo.m_bIsDelayShow = false;
                        datInfo.iFishType = lisDeadInfo[i].iFishType;

                        Teach_GameContain.Instance().AddPropGeneralInfo(datInfo);
                    }
                    // Equipment drops always have a count of 1 and sit at (50, 100) from the fish.
                    if (lisDeadInfo[i].iEquipmentID != 0)
                    {
                        datInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                        datInfo.iPos = gameTableItem.m_iLastPos;
                        datInfo.position = pos + new Vector3(50, 100, 0);
                        datInfo.iPropId = lisDeadInfo[i].iEquipmentID;
                        datInfo.iPropNum = 1;
                        datInfo.iShotId = gameTableItem.m_iLastShotId;
                        datInfo.iClickId = lisDeadInfo[i].iEquipClickID;
                        datInfo.m_bDisplayGoldNum = false;
                        datInfo.iFishType = lisDeadInfo[i].iFishType;

                        Teach_GameContain.Instance().AddPropGeneralInfo(datInfo);
                    }
                    //解析道具炸弹
                    if (lisDeadInfo[i].iPropOneId == BOMB_PROP_ID || lisDeadInfo[i].iPropTwoId == BOMB_PROP_ID)
                    {
                        // Set on every client, but only the seat that fired (m_iLastPos) builds a
                        // pick request.
                        m_bExpolorId = true;
                        if (gameTableItem.m_iLastPos == player.m_iTableNumExtra)
                        {
                            PickPropReq reqMsg = new PickPropReq();

                            reqMsg.cMsgType = (byte)EnumNetMsg.RequestPickPropBuYu;
                            reqMsg.cPos = (byte)gameTableItem.m_iLastPos;
                            // Takes the click ID from whichever slot holds the bomb, checking the
                            // first slot first.
                            if (lisDeadInfo[i].iPropOneId == BOMB_PROP_ID)
                            {
                                reqMsg.iClickId = (short)lisDeadInfo[i].iPropOneClickId;
                            }
                            else if (lisDeadInfo[i].iPropTwoId == BOMB_PROP_ID)
                            {
                                reqMsg.iClickId = (short)lisDeadInfo[i].iPropTwoClickId;
                                
                            }
                        }
                    }

                    // Only the first matching record is handled.
                    break;
                }
            }
        }

        /// <summary>
        /// 自己死亡 销毁爆炸特效
        /// </summary>
        public override void Destory(bool isHide)
        {
            // Removes the UI effect before the base class tears down the fish itself.
            Destroy(m_explsionObj);
            base.Destory(isHide);
        }  

    }
}
