/*
 * Runs a nuclear-bomb support attack in the fish game. SetSupportInfo scales the hit radius to the
 * screen width and projects the aim point into screen pixels. Init then spawns a shadow effect and
 * a hidden explosion model and starts a timer. OnTimeOutCallBack chains the stages: it reveals the
 * explosion, then plays sound and shakes the camera, then opens collision, then returns the pooled
 * objects. CollisionObject acts only while mineStatus is COLLISIONED. For the local player's seat
 * it sends one bomb request listing the fish inside the circle, and every seat marks the support
 * for destruction.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.GlobalVO;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYus.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_SupportNuclear : BY_SupportBase, IMyTweenCallBack
    {
        private const string TAG = "BY_SupportNuclear ";

        public const int g_iCollisionRadius = 500;

        public const string path_NbModel = "Game/zhiyuan/prefab/hedan/eff_hedan_baozha";
        private const string path_NbPlaneModel = "Game/zhiyuan/prefab/hedan/eff_hedan_HZJ_UI";

        private NuclearStatus mineStatus;
        private GameObject m_ShaowEffect;
        /// <summary>
        /// Static, so all instances share it and each SetSupportInfo call overwrites it.
        /// </summary>
        public static int m_iCollisionRadius = 0;

        /// <summary>
        /// Screen-space centre of the blast, compared against each fish's collision shape in
        /// CollisionObject.
        /// </summary>
        private CollisionPoint m_CollisionPoint = new CollisionPoint();

        /// <summary>
        /// Empty marker objects whose identity tells OnTimeOutCallBack which stage fired.
        /// </summary>
        private GameObject go_Invoke_PlayEffMusic;
        private GameObject go_Invoke_StartCollision;

        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            // Starts at THROW so CollisionObject returns false until the timer chain reaches
            // COLLISIONED.
            mineStatus = NuclearStatus.THROW;
            base.SetSupportInfo(supportGeneralInfo, parent);

            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[m_iPos]as BY_GamePlayerNode;
            m_iCollisionRadius = g_iCollisionRadius * BY_GlobalData.w_Screen / 1200;

            // Converts the world aim point to screen pixels with the same camera whose space the
            // collision test uses; x and y are truncated to int.
            Vector3 vec = BY_GameContain.m_instance.m_bgContain.fiveCamera.WorldToScreenPoint(m_aimPos);
            m_CollisionPoint.x = (int)vec.x;
            m_CollisionPoint.y = (int)vec.y;

            Init(parent.transform, vec);
        }

        void Init(Transform parent, Vector3 vec)
        {
            //阴影
            m_ShaowEffect = BY_GameContain.Instance().GetGameObject(path_NbPlaneModel);
            // Assigning transform.parent keeps world scale and so changes localScale, hence the
            // scale is saved here and restored after reparenting.
            Vector3 scale = m_ShaowEffect.transform.localScale;
            m_ShaowEffect.transform.parent = BY_DropPanel.self.transform;
            m_ShaowEffect.transform.localScale = scale;
            // Puts the shadow and its children on the drop panel's layer.
            Sdk.Tools.setLayerRecursively(m_ShaowEffect, BY_DropPanel.self.gameObject.layer);
            m_ShaowEffect.transform.localPosition = Vector3.zero;

            //核弹模型
            m_body = BY_GameContain.Instance().GetGameObject(path_NbModel);
            // Kept hidden until the first timer fires.
            m_body.SetActive(false);
            m_body.transform.parent = parent; ;
            BY_GameObjectUtil.SetLayer(m_body.transform, "Effect2");
            m_body.transform.localScale = Vector3.one;

            float fDeviation = 0;

            // True when the aim is on the left half of the screen, e.g. width 1920 and x 700 gives
            // 1400 < 1920, so the model and shadow tilt one way; x 1200 gives 2400 and takes the
            // mirrored angles.
            if (vec.x + vec.x < BY_GlobalData.w_Screen)
            {
                m_body.transform.localPosition = Sdk.Tools.GetVector3(m_aimPos.x, -98, m_aimPos.z);
                m_body.transform.localEulerAngles = Sdk.Tools.GetVector3(340, 315, 20);

                m_ShaowEffect.transform.localEulerAngles = Sdk.Tools.GetVector3(fDeviation, 0, 30);
            }
            else
            {
                m_body.transform.localPosition = Sdk.Tools.GetVector3(m_aimPos.x, -98, m_aimPos.z);
                m_body.transform.localEulerAngles = Sdk.Tools.GetVector3(340, 50, 340);

                m_ShaowEffect.transform.localEulerAngles = Sdk.Tools.GetVector3(fDeviation, 0, -30);
            }

            m_ShaowEffect.SetActive(true);

            //触发器
            USTimeListener time = USTimeListener.Get(m_ShaowEffect, 3.5f, false);
            time.onTimeOut += OnTimeOutCallBack;

            MusicManage.PlayMusicByNum("by_n_bomb_throw", -1);
        }

        /// <summary>
        /// Dispatches on the sender's object: shadow (3.5 s) → music marker (1 s) → collision
        /// marker (0.5 s) → m_body (1 s) → cleanup, about 6 s in all after Init.
        /// </summary>
        private void OnTimeOutCallBack(USTimeListener sender)
        {
            if (sender.gameObject == m_ShaowEffect)
            {
                //爆炸特效显示
                m_body.SetActive(true);

                //播放爆炸声
                go_Invoke_PlayEffMusic = new GameObject("Go_Invoke_PlayEffMusic");
                USTimeListener time_PlayEffMusic = USTimeListener.Get(go_Invoke_PlayEffMusic, 1f, true);
                time_PlayEffMusic.onTimeOut += OnTimeOutCallBack;
            }
            else if (sender.gameObject == go_Invoke_PlayEffMusic)
            {
                MusicManage.PlayMusicByNum("by_explosion", -1);

                //摄像机震动
                BY_SupportContain.m_shake.shakeData = AssetUtil.GetAsset(0, "Game/cameraShake/shake", true) as ShakeData;
                BY_SupportContain.m_shake.ImportShakeData();
                BY_SupportContain.m_shake.DoShake();
                //开启碰撞
                go_Invoke_StartCollision = new GameObject("Go_Invoke_StartCollision");
                USTimeListener time_StartCollision = USTimeListener.Get(go_Invoke_StartCollision, 0.5f, true);
                time_StartCollision.onTimeOut += OnTimeOutCallBack;
            }
            else if (sender.gameObject == go_Invoke_StartCollision)
            {
                mineStatus = NuclearStatus.COLLISIONED;

                //核弹烟雾时间
                USTimeListener.Get(m_body, 1f, false).onTimeOut += OnTimeOutCallBack;
            }
            else if (sender.gameObject == m_body)
            {
                DestoryRes();
            }
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (mineStatus != NuclearStatus.COLLISIONED)
            {
                return false;
            }
           
            // Only the seat matching the local player reports hits; other seats just end the
            // support without sending.
            if (m_iPos != GDUtil.myPlay.m_iTableNumExtra)
            {
                mineStatus = NuclearStatus.READY_THROW;
                m_status = SUPPORT_STATUS.DESTROY;
                return false;
            }
            
            List<BY_FishBase> listTemps = new List<BY_FishBase>();
            for (int i = 0; i < bumpedObjs.Count && listTemps.Count <= 30; i++)
            {
                BY_FishBase fish = bumpedObjs[i] as BY_FishBase;

                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    //炸弹不参与计算
                    if (fish.m_iFishType == 29 || fish.m_iFishType == 28 || fish.m_iFishType == 27)
                    {
                        continue;
                    }
                    listTemps.Add(fish);
                }
            }

            if (CPrint.isPrint)
            {
                Debug.Log("BY_SupportNuclear 核弹总加入鱼 " + listTemps.Count + "条");
            }

            BombFishReq bomb = new BombFishReq();
            bomb.cMsgType = 39;
            // Seat goes in the high bits and count in the low 5, e.g. seat 2 with 10 fish gives
            // (2<<5)|10 = 74.
            bomb.cPosAndcNum = (byte)((GDUtil.myPlay.m_iTableNumExtra << 5) | listTemps.Count);    //包含位置和数量
            bomb.sPropId = (ushort)m_iPropId;
            bomb.cShotId = (byte)(GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID();
 
            // The payload is the bomb header first, then one fish entry per collected fish in
            // collection order.
            List<object> arrData = new List<object>();
            arrData.Add(bomb);

            for (int i = 0; i < listTemps.Count; i++)
            {
                UdpShotDeadFishInfoDef fishInfo = new UdpShotDeadFishInfoDef();
                BY_FishBase fish = listTemps[i];
                 fishInfo.sFishType = (ushort)fish.m_iFishType;
                fishInfo.iFishMainID = (uint)fish.m_iMainID;
                fishInfo.cFishSubID = (byte)fish.m_iSubID;
                fishInfo.cExtraInfo = 0;
                arrData.Add(fishInfo);
            }
            DispatcherUtil.SendMsg(39, arrData, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            
            // Leaving COLLISIONED means later calls return false, so the request is sent once.
            mineStatus = NuclearStatus.READY_THROW;
            m_status = SUPPORT_STATUS.DESTROY;
            return true;
        }

        /// <summary>
        /// Draws 1–100 and maps ranges to weights: 19% give 130, 30% 150, 28% 200, 9% 250, 5% 300,
        /// 2% each 350, 400 and 450, 1% 500 and 2% 600.
        /// </summary>
        private int GetSupposeTotalHP()
        {
            int hp = 0;
            int iKey = UnityEngine.Random.Range(1, 101);
            if (iKey < 20) { hp = 130; }
            else if (iKey < 50) { hp = 150; }
            else if (iKey < 78) { hp = 200; }
            else if (iKey < 87) { hp = 250; }
            else if (iKey < 92) { hp = 300; }
            else if (iKey < 94) { hp = 350; }
            else if (iKey < 96) { hp = 400; }
            else if (iKey < 98) { hp = 450; }
            else if (iKey < 99) { hp = 500; }
            else { hp = 600; }
            return hp;
        }

        /// <summary>
        /// Empty body to satisfy IMyTweenCallBack.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {

        }

        /// <summary>
        /// Returns each pooled object to its path and nulls the reference, so a repeated call
        /// returns nothing twice.
        /// </summary>
        private void DestoryRes()
        {
            if (m_body != null)
            {
                BY_GameContain.Instance().ReturnGameObject(path_NbModel, m_body, true);
                m_body = null;
            }
            if (m_ShaowEffect != null)
            {
                BY_GameContain.Instance().ReturnGameObject(path_NbPlaneModel, m_ShaowEffect, true);
                m_ShaowEffect = null;
            }
        }

        enum NuclearStatus
        {
            READY_THROW,
            THROW,
            EXPLOSION,
            COLLISIONED
        }

        /// <summary>
        /// Orders fish by ascending HP, returning -1, 0 or 1.
        /// </summary>
        public int Compare(BY_FishBase fish1, BY_FishBase fish2)
        {
            int hp1 = fish1.GetHP();
            int hp2 = fish2.GetHP();
            if (hp1 < hp2)
            {
                return -1;
            }
            else if (hp1 == hp2)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
