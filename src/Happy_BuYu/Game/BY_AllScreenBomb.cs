/*
 * A bomb fish that, once dead, shows an explosion effect on the UI drop panel at its screen
 * position. If the death dropped the bomb prop, the client whose seat killed it also collects the
 * fish inside a circle around it and sends them to the server to resolve. HandleDead stores the
 * killer's seat in m_iDeadPos. HandleDrop reads the table's last dead-fish records, queues the
 * other drops and sets m_bExpolorId when prop 321 dropped. DeadUpdate then counts frames: frame 1
 * creates the effect, frame 25 runs Explosion, and the end of the dead time plus
 * m_iExplosionEffTime destroys the fish and its effect.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using UnityEngine;
using Sdk;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_AllScreenBomb : BY_FishBase
    {
        private const string TAG = "BY_AllScreenBomb ";

        /// <summary>
        /// Prefab loaded by PlayBombAnimToUI for the explosion shown on the drop panel.
        /// </summary>
        public const string m_assetPath = "Game/effect/fish/prefab/eff_dead_29_UI";

        //炸弹道具ID
        private const int BOMB_PROP_ID = 321;

        /// <summary>
        /// Used as both the dispatch id and the cMsgType of the BombFishReq sent by Explosion.
        /// </summary>
        private const int MSG_BOMB_FISH_RESULT_REQ = 39;

        /// <summary>
        /// Used as both the dispatch id and the cMsgType of the PickPropReq sent from HandleDrop
        /// when the bomb prop drops for the local seat.
        /// </summary>
        private const int MSG_PICK_PROP_REQ = 25;

        //爆炸鱼半径
        public int m_iRadius = 1000;

        /// <summary>
        /// Created on dead frame 1 and destroyed together with the fish in Destory.
        /// </summary>
        public GameObject m_explsionObj;

        /// <summary>
        /// Extra dead frames added to the type's base dead time, so the effect can finish before
        /// the fish is destroyed.
        /// </summary>
        public int m_iExplosionEffTime = 60;

        /// <summary>
        /// Set by HandleDrop when the bomb prop is among this fish's drops, and cleared on every
        /// living NormalUpdate. Explosion does nothing unless it is true.
        /// </summary>
        public bool m_bExpolorId;

        /// <summary>
        /// Looked up by name once on the first explosion and cached for later deaths.
        /// </summary>
        private Camera threeCamera;

        /// <summary>
        /// The shot whose net killed the bomb: the table's last net result.
        /// </summary>
        private int m_iBombShotId
        {
            // The table's last shot id, read when Explosion needs the bomb shot's level.
            get { return (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_iLastShotId; }
        }

        protected override void NormalUpdate()
        {
            //记录当前位置
            Vector3 curPosition = m_pFishBodyInfo.transform.position;
            base.NormalUpdate();

            //进入游戏界面角度
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0f, 96f, 13f));
            // Cleared every living frame, so only a drop handled after death can arm the
            // explosion.
            m_bExpolorId = false;
        }

        public override void DeadUpdate()
        {
            // The first call after death makes the counter 1, which drives the frame-1 and
            // frame-25 branches below.
            m_iCurDeadTime++;
            // Checked first, so if the threshold is at most 25 the later branches never run. For
            // example, with a type dead time of 40 and the default 60, the fish is destroyed on
            // frame 100.
            if (m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType] + m_iExplosionEffTime)
            {
                m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                Destory(true);
            }
            else if (m_iCurDeadTime == 1)
            {
                // Runs on every client, whoever killed the bomb.
                PlayBombAnimToUI();
            }
            else if (m_iCurDeadTime == 25)
            {
                //此时处理爆炸的逻辑
                Explosion();
            }
        }

        private void PlayBombAnimToUI()
        {
            if (threeCamera == null)
            {
                // Searched by name only while the cached reference is still null.
                threeCamera = GameObject.Find("FishThreeCamera").GetComponent<Camera>();
            }

            // Setting transform.parent keeps the world transform, so the local scale is reset to
            // one after reparenting.
            m_explsionObj = Object.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0, m_assetPath, true)) as GameObject;
            m_explsionObj.transform.parent = BY_DropPanel.self.transform;
            m_explsionObj.transform.localScale = Vector3.one;

            // Moves the whole effect hierarchy onto the drop panel's layer, so the camera drawing
            // that panel also draws the effect.
            Sdk.Tools.setLayerRecursively(m_explsionObj, BY_DropPanel.self.gameObject.layer);

            //model坐标  转为 屏幕客户区坐标
            Vector3 render_pos = threeCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);

            //屏幕客户区坐标  转为 UI相机坐标
            render_pos.x -= BY_GlobalData.w_Screen / 2;
            // Screen coordinates start at the bottom-left corner, and this moves the origin to the
            // centre. On a 1280x720 screen, a fish at (640,360) maps to (0,0). The z value stays
            // the depth from WorldToScreenPoint.
            render_pos.y -= BY_GlobalData.h_Screen / 2;

            m_explsionObj.transform.localPosition = render_pos;
            m_explsionObj.SetActive(true);
        }

        private void Explosion()
        {
            // The sound plays before the seat and drop checks, so every client hears it.
            MusicManage.PlayMusicByNum("fishdead_" + 29);

            //处理爆炸的逻辑
            BY_GamePlayerNode my = GDUtil.myPlay as BY_GamePlayerNode;

            // Only the client whose seat killed the bomb (m_iDeadPos, set in HandleDead) gathers
            // the targets and sends the request.
            if (m_iDeadPos != my.m_iTableNumExtra)
            {
                return;
            }

            // Stops when HandleDrop did not find the bomb prop among this fish's drops.
            if (!m_bExpolorId)
            {
                return;
            }

            List<BY_FishBase> lisExFishBase = new List<BY_FishBase>();
            // The shared list of live fish; it is only read here.
            List<BY_FishBase> lisFish = BY_FishContain.m_instance.m_lisFishs;

            // Uses the gun camera, not threeCamera, so the bomb centre is in the same screen space
            // as the fish collision shapes tested below.
            Vector3 bombPosInScreen = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            CollisionPoint bombPoint = new CollisionPoint();
            bombPoint.x = (int)bombPosInScreen.x;
            bombPoint.y = (int)bombPosInScreen.y;

            // Scales the radius from a 1200-pixel-wide reference, multiplying before the integer
            // division. For a 1920-wide screen, 1000*1920/1200 = 1600 pixels.
            int bombRadius = m_iRadius * BY_GlobalData.w_Screen / 1200;
            for (int i = 0; i < lisFish.Count; i++)
            {
                // The check runs before each add, so at most 31 fish are collected. 31 is the
                // largest count that fits the 5 low bits of cPosAndcNum.
                if (lisExFishBase.Count > 30)
                {
                    break;
                }

                BY_FishBase fishInst = lisFish[i];
                // Fish types marked by IsOutAOE can never be hit by the blast.
                if (BY_GameGlobalParam.IsOutAOE(fishInst.m_iFishType))
                {
                    continue;
                }
                if (BY_FishCollision.PtInCircle(fishInst.GetCollision(), bombPoint, bombRadius))
                {
                    lisExFishBase.Add(fishInst);
                }
            }
            // The power sent is the level of the shot that killed the bomb, not the player's
            // current shot.
            int iLevel = BY_ShotContain.m_instance.GetShotLevlByID(m_iBombShotId);
            //让服务器计算这个鱼炸掉了什么
            BombFishReq bombFishReq = new BombFishReq();
            bombFishReq.cMsgType = MSG_BOMB_FISH_RESULT_REQ;
            bombFishReq.cShotId = (byte)my.GetShotMainID();
            bombFishReq.sPropId = BOMB_PROP_ID;
            // Packs the seat into the high bits and the count into the low 5 bits. Seat 2 with 7
            // fish gives (2<<5)|7 = 71.
            bombFishReq.cPosAndcNum = (byte)((my.m_iTableNumExtra << 5) | (byte)(lisExFishBase.Count));
            bombFishReq.cPower = (byte)iLevel;

            // The payload is the request header followed by one record per caught fish, in the
            // order they were collected.
            List<object> objList = new List<object>();
            objList.Add(bombFishReq);

            for (int i = 0; i < lisExFishBase.Count; i++)
            {
                UdpShotDeadFishInfoDef deadFish = new UdpShotDeadFishInfoDef();
                deadFish.sFishType = (ushort)lisExFishBase[i].m_iFishType;
                deadFish.iFishMainID = (uint)lisExFishBase[i].m_iMainID;
                deadFish.cFishSubID = (byte)lisExFishBase[i].m_iSubID;
                //不需要处理这个字段
                deadFish.cExtraInfo = 0;

                objList.Add(deadFish);
            }
            // Sent with the fish child key from the global params, the same key used for the pick
            // request in HandleDrop.
            DispatcherUtil.SendMsg(MSG_BOMB_FISH_RESULT_REQ, objList, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            // The table item is taken before the base runs; its m_iLastPos is read after the base
            // has run.
            BY_GameTableItem gameTableItem = (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem);
            base.HandleDead(bMan, iExtraMoney);

            // Remembers the killer's seat, so Explosion can tell whether this client must send the
            // bomb request.
            m_iDeadPos = gameTableItem.m_iLastPos;
        }

        /// <summary>
        /// 掷出东西
        /// </summary>
        protected override void HandleDrop(int iExtraMoney)
        {
            BY_GameTableItem gameTableItem = (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem);
            BY_GamePlayerNode myPlayer = (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode);

            PropGeneralInfo m_propGInfo = null;
            // Projects with Camera.main, then maps to a centred 1200x720 reference space. On a
            // 1920x1080 screen, (960,540) becomes (0,0) and (1920,1080) becomes (600,360).
            Vector3 render_pos = UnityEngine.Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            render_pos = new Vector3(render_pos.x * 1200 / BY_GlobalData.w_Screen - 600, render_pos.y * 720 / BY_GlobalData.h_Screen - 360, 0);

            List<LogicFishDeadInfo> lisDeadInfo = gameTableItem.m_lisLastDeadFishInfo;
            // Finds this fish's record by main and sub id. The break at the end stops after the
            // first match.
            for (int i = 0; i < lisDeadInfo.Count; i++)
            {
                if (lisDeadInfo[i].iMainID == m_iMainID && lisDeadInfo[i].iSubID == m_iSubID)
                {
                    //(道具1)道具ID!=0 并且不等于KeySubID 表示死的鱼出了这个道具
                    if (lisDeadInfo[i].iPropOneId != 0 && lisDeadInfo[i].iPropOneId != BOMB_PROP_ID)
                    {
                        // Pooled drop entries are taken, filled and handed back through
                        // AddPropGeneralInfo. The bomb prop is never queued here; it is handled
                        // further down.
                        m_propGInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                        m_propGInfo.iPos = gameTableItem.m_iLastPos;
                        m_propGInfo.position = render_pos;
                        m_propGInfo.iPropId = lisDeadInfo[i].iPropOneId;
                        m_propGInfo.iPropNum = lisDeadInfo[i].iPropOneNum;
                        m_propGInfo.iShotId = gameTableItem.m_iLastShotId;
                        m_propGInfo.iClickId = lisDeadInfo[i].iPropOneClickId;
                        m_propGInfo.m_bDisplayGoldNum = false;
                        m_propGInfo.m_iExtraData = lisDeadInfo[i].sPropID1Extra;
                        m_propGInfo.iFishType = lisDeadInfo[i].iFishType;
                        BY_GameContain.Instance().AddPropGeneralInfo(m_propGInfo);
                    }
                    //(道具2)道具ID!=0 并且不等于KeySubID 表示死的鱼出了这个道具
                    if (lisDeadInfo[i].iPropTwoId != 0 && lisDeadInfo[i].iPropTwoId != BOMB_PROP_ID)
                    {
                        m_propGInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                        m_propGInfo.iPos = gameTableItem.m_iLastPos;
                        // Offset 100 units right of the first prop, so the two drops do not
                        // overlap.
                        m_propGInfo.position = render_pos + new Vector3(100, 0, 0);
                        m_propGInfo.iPropId = lisDeadInfo[i].iPropTwoId;
                        m_propGInfo.iPropNum = lisDeadInfo[i].iPropTwoNum;
                        m_propGInfo.iShotId = gameTableItem.m_iLastShotId;
                        m_propGInfo.iClickId = lisDeadInfo[i].iPropTwoClickId;
                        m_propGInfo.m_bDisplayGoldNum = false;
                        m_propGInfo.m_iExtraData = lisDeadInfo[i].sPropID2Extra;
                        // Only this second prop entry sets m_bIsDelayShow.
                        m_propGInfo.m_bIsDelayShow = false;
                        m_propGInfo.iFishType = lisDeadInfo[i].iFishType;
                        BY_GameContain.Instance().AddPropGeneralInfo(m_propGInfo);
                    }
                    //武器激发值默认是0
                    if (lisDeadInfo[i].iEquipmentID != 0)
                    {
                        m_propGInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                        m_propGInfo.iPos = gameTableItem.m_iLastPos;
                        // Equipment appears 50 right and 100 above the fish, and always counts as
                        // one item.
                        m_propGInfo.position = render_pos + new Vector3(50, 100, 0);
                        m_propGInfo.iPropId = lisDeadInfo[i].iEquipmentID;
                        m_propGInfo.iPropNum = 1;
                        m_propGInfo.iShotId = gameTableItem.m_iLastShotId;
                        m_propGInfo.iClickId = lisDeadInfo[i].iEquipClickID;
                        m_propGInfo.m_bDisplayGoldNum = false;
                        m_propGInfo.iFishType = lisDeadInfo[i].iFishType;
                        BY_GameContain.Instance().AddPropGeneralInfo(m_propGInfo);
                    }
                    if (lisDeadInfo[i].iPropOneId == BOMB_PROP_ID
                        || lisDeadInfo[i].iPropTwoId == BOMB_PROP_ID)
                    {
                        // Set on every client whose record shows the bomb. Explosion still checks
                        // the seat before acting on it.
                        m_bExpolorId = true;

                        // Only the seat that made the kill picks up the bomb, since that seat's
                        // client alone sends the request below.
                        if (gameTableItem.m_iLastPos == myPlayer.m_iTableNumExtra)
                        {
                            //如果掉落的是炸弹道具
                            PickPropReq pickPropReq = new PickPropReq();
                            pickPropReq.cMsgType = MSG_PICK_PROP_REQ;
                            pickPropReq.cPos = (byte)gameTableItem.m_iLastPos;
                            // Takes the click id from whichever slot holds the bomb; slot one wins
                            // if both do.
                            if (lisDeadInfo[i].iPropOneId == BOMB_PROP_ID)
                            {
                                pickPropReq.iClickId = (short)lisDeadInfo[i].iPropOneClickId;
                            }
                            else if (lisDeadInfo[i].iPropTwoId == BOMB_PROP_ID)
                            {
                                pickPropReq.iClickId = (short)lisDeadInfo[i].iPropTwoClickId;
                            }
                            DispatcherUtil.SendMsg(MSG_PICK_PROP_REQ, pickPropReq, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                            // After the pick request, one bomb is added to the player's props and
                            // used at once, so the prop is consumed rather than kept.
                            myPlayer.AddProp(BOMB_PROP_ID, 1);
                            myPlayer.UseProp(BOMB_PROP_ID);
                        }

                    }
                    break;
                }
            }
        }

        public override void Destory(bool isHide)
        {
            // The effect object is destroyed before the base teardown, so it does not outlive the
            // fish.
            Destroy(m_explsionObj);
            base.Destory(isHide);
        }
    }
}
