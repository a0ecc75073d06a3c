/*
 * Owns every prop dropped in the teaching scene. The constructor hooks the drop panel's click
 * callback and sets up the cameras used for shaking, and Init pre-fills the gold pools. Each
 * Update drains queued PropGeneralInfo records into AddItem, AddGold or AddFountain. Those reuse
 * an idle prop from a per-flight-type list or create one. Update then ticks every active prop and
 * moves those in DESTROY back to the idle lists. Every m_iInteralFrame frames it auto-picks props
 * waiting for a click. Clicks are forwarded to every active prop's PickUp.
 */
using UnityEngine;
using System.Collections.Generic;

using Happy_BuYu.Game;
using ThinksquirrelSoftware.Utilities;
using System;
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_PropContain
    {
        /// <summary>
        /// Static, so the cameras and shake components are shared through the class rather than one
        /// instance.
        /// </summary>
        public static List<Camera> m_allCamera;
        public static Vector3 m_offsetPos = new Vector3(0, 0, 0);
        public static CameraShake m_shake;
        //震动类,标准震动
        public static CameraShake m_shake_baojinbi;

        //提供给道具的父节点
        private GameObject m_propContain;
        private BY_DropPanel m_dropPanel;

        //场景中运动的道具
        private List<Teach_PropBase> m_lisPropBases = new List<Teach_PropBase>();

        //空闲状态下的掉落道具,便于使用
        private Dictionary<BY_GameGlobalParam.PropFlayClassType, List<Teach_PropBase>> m_dicIdlePropBables = new Dictionary<BY_GameGlobalParam.PropFlayClassType, List<Teach_PropBase>>();


        //=============
        //自动吃起来变量
        //自动吃起来标记
        private int m_iCheckCount = 0;
        //检测 loop
        private int m_iCheckUpdate;
        //检测更新功能的时间间隔：单位（桢）
        int m_iInteralFrame = 20;
        //是否为捡起来
        private bool m_bAutoPickAll;


        private Teach_PlayerNode myPlay;


        public Teach_PropContain()
        {
            // GameObject.Find returns null when no such object exists, so the next line throws
            // unless BY_DropPanel is in the scene when this is constructed.
            m_propContain = GameObject.Find("BY_DropPanel");
            m_dropPanel = m_propContain.GetComponent<BY_DropPanel>();
            m_dropPanel.registerMouseClick(PropClick);

            m_allCamera = new List<Camera>();
            m_allCamera.Add(GameObject.Find("FishMainCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishGunCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishThreeCamera").GetComponent<Camera>());

            //相机震动逻辑： mainCamere 必须放在第一个
            m_shake = m_allCamera[0].gameObject.GetComponent<CameraShake>();
            if (m_shake == null) m_shake = m_allCamera[0].gameObject.AddComponent<CameraShake>();
            m_shake_baojinbi = m_allCamera[2].gameObject.GetComponent<CameraShake>();
            // Missing CameraShake components are added at runtime.
            if (m_shake_baojinbi == null) m_shake_baojinbi = m_allCamera[2].gameObject.AddComponent<CameraShake>();

            // Starts at 1 so the gun and third cameras are registered on the main camera's shake,
            // not the main camera itself.
            for (int i = 1; i < m_allCamera.Count; i++)
            {
               m_shake.cameras.Add(m_allCamera[i]);
            }
        }


        public void Init()
        {
            m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY] = new List<Teach_PropBase>();
            // Pre-creates 45 gold props, so AddGold only builds new ones after 45 are in flight at
            // once.
            for (int i = 0; i < 45; i++)
            {
                m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Add(new Teach_Gold());
            }

            string str = string.Empty;
            List<GameObject> objects = new List<GameObject>();
            str = "Game/gold/prefab/gold_2_1";
            // All five are taken before any is returned, so the pool is asked for five objects at
            // once rather than one object five times; each is parented to the container first.
            for (int i = 0; i < 5; i++)
            {
                GameObject go = Teach_GameContain.Instance().GetGameObject(str);
                go.transform.parent = m_propContain.transform;
                objects.Add(go);
            }
            for (int i = 0; i < objects.Count; i++)
            {
                Teach_GameContain.Instance().ReturnGameObject(str, objects[i], true);
            }
            objects.Clear();

            str = "Game/gold/prefab/gold_3_1";
            for (int i = 0; i < 5; i++)
            {
                GameObject go = Teach_GameContain.Instance().GetGameObject(str);
                go.transform.parent = m_propContain.transform;
                objects.Add(go);
            }
            for (int i = 0; i < objects.Count; i++)
            {
                Teach_GameContain.Instance().ReturnGameObject(str, objects[i], true);
            }
            objects.Clear();

        }

        public void Update()
        {
            if (null == myPlay)
            {
                myPlay = Teach_PlayerNode.m_instance;
            }
            //确保入队出队没有问题情况处理
            while (true)
            {
                PropGeneralInfo info = Teach_GameContain.Instance().GetPropGeneralInfo();
                if (info == null) break;
                this.AddProp(info);

            }

            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                m_lisPropBases[i].Update();

                if (m_lisPropBases[i].m_iDropPropStatus == Teach_PropBase.PROP_STATUS.DESTROY)
                {

                    // Idle lists are keyed by the type the prop set on itself in SetDropPropInfo;
                    // for example Teach_Porp_GunBase ends under GUN_BASE_FLAY, where AddItem looks
                    // it up.
                    if (!m_dicIdlePropBables.ContainsKey(m_lisPropBases[i].m_propFlayType)) m_dicIdlePropBables[m_lisPropBases[i].m_propFlayType] = new List<Teach_PropBase>();

                    m_dicIdlePropBables[m_lisPropBases[i].m_propFlayType].Add(m_lisPropBases[i]);
                    m_lisPropBases.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that slid into index i from
                    // being skipped.
                    i--;
                }
            }

            m_iCheckUpdate++;
            // With an interval of 20 the check runs on frames 20, 40, 60 and so on.
            if (m_iCheckUpdate % m_iInteralFrame == 0)
            {
                for (int i = 0; i < m_lisPropBases.Count; i++)
                {
                    Teach_PropBase p = m_lisPropBases[i];
                    // Gold is never auto-picked; cards are skipped unless AutoPickUpAllItem has
                    // set m_bAutoPickAll.
                    if (p.m_propFlayType == Happy_BuYu.Game.BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY) continue;
                    if (!m_bAutoPickAll && p.m_propFlayType == Happy_BuYu.Game.BY_GameGlobalParam.PropFlayClassType.CARD_FLAY) continue;
                    if (p.m_iDropPropStatus == Teach_PropBase.PROP_STATUS.PROP_WAIT_CLICK)
                    {
                        // Passing the prop's own body triggers the same PickUp path as a click on
                        // it.
                        p.PickUp(p.GetBody());
                    }
                }
                m_iCheckCount -= 1;
            }

        }

        /// <summary>
        /// 全部道具立即销毁
        /// </summary>
        public void AllDestroy()
        {
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                // Only Teach_Item instances are destroyed; multi items among them wait through
                // SOON_DESTROY before reaching DESTROY.
                if (m_lisPropBases[i].m_iDropPropStatus != Teach_PropBase.PROP_STATUS.DESTROY && (m_lisPropBases[i] is Teach_Item)) m_lisPropBases[i].Destroy();
            }
        }

        /// <summary>
        /// 自动吃起来道具
        /// </summary>
        public void AutoPickUpAllItem()
        {
            this.m_iCheckCount = 3;
            // Nothing in this class clears the flag, so cards stay included in every later
            // auto-pick pass.
            this.m_bAutoPickAll = true;
        }




        /// <summary>
        /// 延迟所有道具的消失时间
        /// </summary>
        public void DelayAllItemDisappearTime(int delay)
        {
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                Teach_PropBase p = m_lisPropBases[i];
                // Forwards the extra time to every active prop, whatever its status.
                p.AddWaitClickTime(delay);
            }
        }
        /// <summary>
        /// 通知
        /// </summary>
        private void AddProp(PropGeneralInfo generalInfo)
        {
            //道具类
            if (generalInfo.iPropId != 0)
            {
                // A nonzero id is an item; id 0 is coins.
                this.AddItem(generalInfo);
            }
            else
            {
                //大于60金币时有吃上限，小于60金币全在屏幕飞
                if (generalInfo.m_iGlodNumWithoutTax >= 60 || generalInfo.m_bFountain)
                {
                    this.AddFountain(generalInfo);
                }
                else
                {
                    this.AddGold(generalInfo);
                }
            }

            // Returned to Teach_GameContain right after dispatch, once SetDropPropInfo has run.
            Teach_GameContain.Instance().ReturnPropGeneral(generalInfo);
        }





        /// <summary>
        /// 添加道具类
        /// </summary>
        private void AddItem(PropGeneralInfo generalInfo)
        {
            Teach_PropBase propBase = null;
            Vector3 vAimPos = new Vector3(0, 0, 0);

            if (generalInfo.iPropId == 0)
            {
                return;
            }
            // Ids not listed below stay PROP_FLAY_NORMAL and become a plain Teach_Item.
            BY_GameGlobalParam.PropFlayClassType iType = BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;
            //攒一起飞
            switch (generalInfo.iPropId)
            {
                case 365:  //万能卡
                case 368:  //线鱼卡
                case 369:  //鱼散列弹
                case 305:  //冰冻卡
                case 306:  //冰冻之道卡
                case 307:  //穿透之道卡
                case 308:  //双倍之道卡
                    iType = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;
                    break;
                case 361://船长舵
                case 362://日轮神塔
                case 600://平台送的三种
                case 601:
                case 602:
                case 603:
                case 604:
                case 605:
                    iType = BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML;
                    break;
                case 350:
                case 351:
                case 352:
                case 353:
                case 354:
                case 1:
                    iType = BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY;
                    break;
                case 606:
                case 607:
                case 608:
                case 609:
                    iType = BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY;
                    break;
            }
            // When there is no idle list for the type or it is empty, a new object is built;
            // otherwise the first idle one is reused. For example, the first gun-base drop creates
            // a Teach_Porp_GunBase, and later ones reuse recycled instances.
            if (!m_dicIdlePropBables.ContainsKey(iType) || m_dicIdlePropBables[iType].Count <= 0)
            {
                switch (iType)
                {
                    case BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL:
                        propBase = new Teach_Item();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY:
                        propBase = new Teach_RedGem();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.CARD_FLAY:
                        propBase = new Teach_Card();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML:
                        propBase = new Teach_SpeItem();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY:
                        propBase = new Teach_Porp_GunBase();
                        break;
                }
            }
            else
            {
                propBase = m_dicIdlePropBables[iType][0];
                m_dicIdlePropBables[iType].RemoveAt(0);
            }

            Teach_PlayerNode  playNode = Teach_PlayerNode.m_instance; 
            // Falls back to the player's gun position when the operation panel gives no target for
            // this prop id.
            if (!BY_OperationPanel.instance.GetPropFlyToPos(playNode.m_iDisplayPos, generalInfo.iPropId, ref vAimPos))
            {
                vAimPos = BY_PlaneInfoPanel.m_arrChangeGunPos[playNode.m_iDisplayPos];
            }

            // The shared m_offsetPos is added to every target, here and in AddGold and
            // AddFountain.
            propBase.SetDropPropInfo(generalInfo, vAimPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(propBase);

            // Only items are registered for clicks; gold and fountains are never added to the drop
            // panel.
            m_dropPanel.AddClick(propBase.GetBody());

        }

        /// <summary>
        /// 添加金币
        /// </summary>
        private void AddGold(PropGeneralInfo generalInfo)
        {
            Teach_PropBase gold = null;
            Teach_PlayerNode p = Teach_PlayerNode.m_instance;
            // Gold always flies to the player's gun position for its display slot.
            Vector3 infoPos = BY_PlaneInfoPanel.m_arrChangeGunPos[p.m_iDisplayPos];
            if (!m_dicIdlePropBables.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY) || m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Count <= 0)
            {
                gold = new Teach_Gold();
            }
            else
            {
                gold = m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY][0];
                m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].RemoveAt(0);
            }
            gold.SetDropPropInfo(generalInfo, infoPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(gold);
        }

        /// <summary>
        /// 添加喷泉金币永动机到棋盘
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddFountain(PropGeneralInfo generalInfo)
        {
            Teach_PropBase fountain = null;
            Teach_PlayerNode p = Teach_PlayerNode.m_instance;
            Vector3 infoPos = BY_PlaneInfoPanel.m_arrChangeGunPos[p.m_iDisplayPos];
            // Fountains are pooled under GLOD_FOUNTAIN, separate from plain gold.
            if (!m_dicIdlePropBables.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN) || m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].Count <= 0)
            {
                fountain = new Teach_Fountain();
            }
            else
            {
                fountain = m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN][0];
                m_dicIdlePropBables[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].RemoveAt(0);
            }
            fountain.SetDropPropInfo(generalInfo, infoPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(fountain);

        }

        private void PropClick(GameObject go)
        {

            // The clicked object is offered to every active prop rather than looked up, so PickUp
            // runs once per active prop per click.
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                m_lisPropBases[i].PickUp(go);
            }
        }

    }
}
