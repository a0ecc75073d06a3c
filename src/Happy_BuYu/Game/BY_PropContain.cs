/*
 * Manages dropped props and coins. Each update it drains the prop info queued in BY_GameContain,
 * builds or reuses a prop object by kind, and updates every live prop. Props that reach DESTROY
 * move into idle lists keyed by fly type, and these are handed out again before new objects are
 * made. Clicks on the drop panel are offered to every live prop. Every m_iInteralFrame updates,
 * waiting props are picked up automatically, with cards included only after AutoPickUpAllItem.
 * BY_PropBase holds the fields and status that every prop kind shares.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 客户端道具管理类
    /// </summary>
    public class BY_PropContain
    {
        private List<BY_PropBase> m_lisPropBases = new List<BY_PropBase>();
        private Dictionary<BY_GameGlobalParam.PropFlayClassType, List<BY_PropBase>> m_dicIdlePropBases =
           new Dictionary<BY_GameGlobalParam.PropFlayClassType, List<BY_PropBase>>();
        /// <summary>
        /// Update count between automatic pick-up sweeps.
        /// </summary>
        private int m_iInteralFrame = 20;

        private GameObject m_propContain = null;
        private BY_DropPanel m_dropPanel = null;

        private int m_iCheckCount = 0;
        private int m_iCheckUpdate = 0;
        private bool m_bAutoPickAll = false;
        private BY_GamePlayerNode myPlay = null;
        static public List<Camera> m_allCamera;
        static public ThinksquirrelSoftware.Utilities.CameraShake m_shake;
        static public ThinksquirrelSoftware.Utilities.CameraShake m_shake_baojinbi;
        //用于动态取得物品与鱼目标的偏移值
        public static Vector3 m_offsetPos = new Vector3(0, 0, 0);

        /// <summary>
        /// Needs scene objects named BY_DropPanel, FishMainCamera, FishGunCamera and
        /// FishThreeCamera. The camera list and shake fields are static, so building another
        /// instance replaces them for all users.
        /// </summary>
        public BY_PropContain()
        {
            m_propContain = GameObject.Find("BY_DropPanel");
            m_dropPanel = m_propContain.GetComponent<BY_DropPanel>();
            m_dropPanel.registerMouseClick(PropClick);
            m_allCamera = new List<Camera>();
            m_allCamera.Add(GameObject.Find("FishMainCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishGunCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishThreeCamera").GetComponent<Camera>());

            // An existing shake component on the camera is reused, and one is added only when
            // missing; the third camera gets its own.
            m_shake = m_allCamera[0].gameObject.GetComponent<ThinksquirrelSoftware.Utilities.CameraShake>();
            if (m_shake == null)
            {
                m_shake = m_allCamera[0].gameObject.AddComponent<ThinksquirrelSoftware.Utilities.CameraShake>();
            }
            m_shake_baojinbi = m_allCamera[2].gameObject.GetComponent<ThinksquirrelSoftware.Utilities.CameraShake>();
            if(m_shake_baojinbi == null)
            {
                m_shake_baojinbi =  m_allCamera[2].gameObject.AddComponent<ThinksquirrelSoftware.Utilities.CameraShake>();
            }
            // Starting at 1 skips index 0, the main camera that holds m_shake, and adds the gun
            // and third cameras to its camera list.
            for (int i = 1; i < m_allCamera.Count; i++ )
            {
                m_shake.cameras.Add(m_allCamera[i]);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //预制金币
            m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY] = new List<BY_PropBase>();
            // 45 coin objects are made up front, so early coin drops come from the idle list.
            for (int i = 0; i < 45; i++)
            {
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Add(new BY_Gold());
            }

           //给几个客户端用来释放的预设
            string key = string.Empty;
            List<GameObject> tempBodies = new List<GameObject>();
            //预制道具，用作飞行知识大于15以上的道具
            key = "Game/gold/prefab/gold_2_1";
            // All five bodies are taken before any is returned, so five separate objects go back
            // to BY_GameContain under this key; the same is done for the next key.
            for (int i = 0; i < 5; i++)
            {
                GameObject go = BY_GameContain.Instance().GetGameObject(key);
                go.transform.parent = m_propContain.transform;
                tempBodies.Add(go);
            }
            for (int i = 0; i < tempBodies.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject(key, tempBodies[i], true);
            }
            tempBodies.Clear();

            //预制知识小于15的道具
            key = "Game/gold/prefab/gold_3_1";
            for (int i = 0; i < 5; i++)
            {
                GameObject go = BY_GameContain.Instance().GetGameObject(key);
                go.transform.parent = m_propContain.transform;
                tempBodies.Add(go);
            }
            for (int i = 0; i < tempBodies.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject(key, tempBodies[i], true);
            }
            tempBodies.Clear();
        }

        /// <summary>
        /// 每帧刷新道具
        /// </summary>
        public void Update()
        {
            // Retried on each update until GDUtil.myPlay gives a player node.
            if (myPlay == null)
            {
                myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            }
            //将返回的道具添加到列表
            while (true)
            {
                // Drains the whole queue in one update; a null result means it is empty.
                PropGeneralInfo tempInfo = BY_GameContain.Instance().GetPropGeneralInfo();
                if (null == tempInfo)
                {
                    break;
                }
                AddProp(tempInfo);
            }
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                // Each prop updates before its status is checked, so a prop that reaches DESTROY
                // during its own update is recycled in the same frame.
                m_lisPropBases[i].Update();
                if (m_lisPropBases[i].m_iDropPropStatus == BY_PropBase.PROP_STATUS.DESTROY)
                {
                    //销毁道具
                    if (!m_dicIdlePropBases.ContainsKey(m_lisPropBases[i].m_propFlayType))
                    {
                        // The idle list for a kind is created when the first prop of that kind is
                        // recycled.
                        m_dicIdlePropBases[m_lisPropBases[i].m_propFlayType] = new List<BY_PropBase>();
                    }
                    
                    // Stored under the prop's own m_propFlayType; BY_Card sets CARD_FLAY, which is
                    // the key AddItem looks up for card ids.
                    m_dicIdlePropBases[m_lisPropBases[i].m_propFlayType].Add(m_lisPropBases[i]);
                    m_lisPropBases.RemoveAt(i);
                    // RemoveAt shifts later props down one slot, and i-- makes the next pass read
                    // the prop that moved into slot i.
                    i--;
                }
            }
            m_iCheckUpdate++;
            // With m_iInteralFrame at 20, the sweep runs on updates 20, 40, 60 and so on.
            if (m_iCheckUpdate % m_iInteralFrame == 0)
            {
                for (int i = 0; i < m_lisPropBases.Count; ++i)
                {
                    BY_PropBase tempBase = m_lisPropBases[i];
                    if (tempBase.m_propFlayType == BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY)
                    {
                        //金币不会在这个时间内被点击 自动吸走
                        continue;
                    }
                    // Cards are skipped until AutoPickUpAllItem sets m_bAutoPickAll; nothing here
                    // sets it back to false, so later sweeps take cards too.
                    if (!m_bAutoPickAll && tempBase.m_propFlayType == BY_GameGlobalParam.PropFlayClassType.CARD_FLAY)
                    {
                        continue;
                    }
                    if (tempBase.m_iDropPropStatus == BY_PropBase.PROP_STATUS.PROP_WAIT_CLICK)
                    {
                        // Passing the prop's own body meets PickUp's object test; BY_Card, for
                        // one, acts only when go is its own object.
                        tempBase.PickUp(tempBase.GetBody());
                    }
                }
                m_iCheckCount--;
            }
        }

        /// <summary>
        /// 销毁所有道具
        /// </summary>
        public void AllDestroy()
        {
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                // Props already in DESTROY and props that are not BY_Item are skipped. Destroyed
                // props stay in the list until the next Update moves them to the idle lists.
                if (m_lisPropBases[i].m_iDropPropStatus != BY_PropBase.PROP_STATUS.DESTROY 
                    && m_lisPropBases[i] as BY_Item != null)
                {
                    m_lisPropBases[i].Destroy();
                }
            }
        }

        //自动吸收所有道具
        public void AutoPickUpAllItem()
        {
            m_iCheckCount = 3;
            m_bAutoPickAll = true;
        }

        public void DelayAllItemDisappearTime(int delay)
        {
            for (int i = 0; i < m_lisPropBases.Count; ++i )
            {
                BY_PropBase tempItem = m_lisPropBases[i];
                tempItem.AddWaitClickTime(delay);
            }
        }

        /// <summary>
        /// 列表添加道具
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddProp(PropGeneralInfo generalInfo)
        {
            // A nonzero prop id makes an item. Otherwise, untaxed gold of 60 or more, or the
            // fountain flag, makes a fountain, and anything else makes one coin: id 0 with 75 gold
            // goes to AddFountain, and id 0 with 59 and no flag goes to AddGold.
            if (generalInfo.iPropId != 0)
            {
                AddItem(generalInfo);
            }
            else if (generalInfo.m_iGlodNumWithoutTax >= 60 || generalInfo.m_bFountain)
            {
                AddFountain(generalInfo);
            }
            else
            {
                AddGold(generalInfo);
            }
            // The info goes back to BY_GameContain once consumed, so a prop must copy what it
            // needs during SetDropPropInfo.
            BY_GameContain.Instance().ReturnPropGeneral(generalInfo);
        }

        /// <summary>
        /// 添加道具
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddItem(PropGeneralInfo generalInfo)
        {

            BY_PropBase tempProp = null;
            Vector3 AimPos = new Vector3(0, 0, 0);
            if ( generalInfo.iPropId == 0)
            {
                return;
            }
            // Ids not listed below keep PROP_FLAY_NORMAL and become a plain BY_Item.
            BY_GameGlobalParam.PropFlayClassType flyType = BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;
            switch (generalInfo.iPropId)
            {
                case 365:case 368:case 369: case 305: case 306: case 307: case 308:
                    {
                        flyType = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;
                        break;
                    }
                case 361: case 362: case 600:case 601:case 602:case 603: case 604: case 605:
                    {
                        flyType = BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML;
                        break;
                    }
                case 350:case 351:case 352:case 353:case 354:case 1:
                    {
                        flyType = BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY;
                        break;
                    }
                case 606:case 607:case 608:case 609:
                    {
                        flyType = BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY;
                        break;
                    }
            }
            // The first idle object of the kind is reused; a new one is made only when that list
            // is missing or empty.
            if (!m_dicIdlePropBases.ContainsKey(flyType) || m_dicIdlePropBases[flyType].Count <= 0)
            {
                switch (flyType)
                {
                    case BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL:
                        {
                            tempProp = new BY_Item();
                            break;
                        }
                    case BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY:
                        {
                            tempProp = new BY_RedGem();
                            break;
                        }
                    case BY_GameGlobalParam.PropFlayClassType.CARD_FLAY:
                        {
                            tempProp = new BY_Card();
                            break;
                        }
                    case BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML:
                        {
                            tempProp = new BY_SpeItem();
                            break;
                        }
                    case BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY:
                        {
                            tempProp = new BY_Porp_GunBase();
                            break;
                        }
                }
            }
            else
            {
                tempProp = m_dicIdlePropBases[flyType][0];
                m_dicIdlePropBases[flyType].RemoveAt(0);
            }
            
            var tableItem = GDUtil.tableItem as BY_GameTableItem;
            // The player is found by the info's seat index, and its display position picks the
            // screen target.
            var player = tableItem.m_ArrSPlayers[generalInfo.iPos] as BY_GamePlayerNode;
            // GetPropFlyToPos fills AimPos when the operation panel has a place for this id;
            // otherwise the item flies to the player's gun position.
            if (!BY_OperationPanel.instance.GetPropFlyToPos(player.m_iDisplayPos,generalInfo.iPropId,ref AimPos))
            {
                //炮台上的道具 飞炮台的上方
                AimPos = BY_PlaneInfoPanel.m_arrChangeGunPos[player.m_iDisplayPos];
            }

            // m_offsetPos is added to every target here, and for coins and fountains as well.
            tempProp.SetDropPropInfo(generalInfo, AimPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(tempProp);
            // Only items are registered with the drop panel for clicks; coins and fountains are
            // not.
            m_dropPanel.AddClick(tempProp.GetBody());
        }

        /// <summary>
        /// 添加金币
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddGold(PropGeneralInfo generalInfo)
        {
            BY_PropBase tempItem = null;
            BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[generalInfo.iPos] as BY_GamePlayerNode;
            // Coins always aim at the seat's gun position.
            Vector3 AimPos = BY_PlaneInfoPanel.m_arrChangeGunPos[player.m_iDisplayPos];
            if (!m_dicIdlePropBases.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY) || m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Count <= 0)
            {

                tempItem = new BY_Gold();
            }
            else
            {
                tempItem = m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY][0];
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].RemoveAt(0);
            }
            tempItem.SetDropPropInfo(generalInfo, AimPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(tempItem);

        }

        /// <summary>
        /// 添加金币喷泉
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddFountain(PropGeneralInfo generalInfo)
        {
            BY_PropBase tempItem = null;
            BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[generalInfo.iPos] as BY_GamePlayerNode;
            Vector3 AimPos = BY_PlaneInfoPanel.m_arrChangeGunPos[player.m_iDisplayPos];
            // Init fills only the coin list, so the first fountain is always newly made.
            if (!m_dicIdlePropBases.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN) || m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].Count <= 0)
            {
                tempItem = new BY_Fountain();
            }
            else
            {
                tempItem = m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN][0];
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].RemoveAt(0);
            }
            tempItem.SetDropPropInfo(generalInfo, AimPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(tempItem);
        }

        private void PropClick(GameObject go)
        {
            // Every live prop gets the click, and PickUp overrides such as BY_Card's compare go
            // with their own body.
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                m_lisPropBases[i].PickUp(go);
            }
        }
    }

    /// <summary>
    /// 道具的基类
    /// </summary>
    public class BY_PropBase
    {
        //--------------------------成员属性
        protected int m_iPos;              //所属位置
        protected int m_iShotId;           //射出炮弹的ID。吸收后反馈给服务器，约定现在炮弹的ID为时间戳
        protected bool m_bSelf;                 //道具是否为本地玩家“自己的”
        protected int m_iClickId;               //自动吸收的ID
        protected int m_iPropId;               //道具ID
        protected int m_iPropNum;             //道具数目
        protected GameObject m_parent;             //道具预设的父容器对象
        protected GameObject m_dropPropObj = null;  //道具显示实体对象
        /// <summary>
        /// Flight target, which the container sets to a panel or gun position plus m_offsetPos.
        /// </summary>
        public UnityEngine.Vector3 m_vAimPos = new UnityEngine.Vector3(0, 0, 0);

        protected UnityEngine.Vector3 m_vAppearPos = new UnityEngine.Vector3(0, 0, 0);//道具生成位置
        /// <summary>
        /// Read by BY_PropContain to recycle props in DESTROY and to pick up props in
        /// PROP_WAIT_CLICK.
        /// </summary>
        public PROP_STATUS m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
        /// <summary>
        /// Idle-list key used when this prop is recycled; subclasses set it, as BY_Card does after
        /// its base call.
        /// </summary>
        public BY_GameGlobalParam.PropFlayClassType m_propFlayType;
        /// <summary>
        /// Pool key for m_dropPropObj, used by Destroy to hand the body back.
        /// </summary>
        protected string m_key = string.Empty;
        public enum PROP_STATUS
        {
            PROP_NORMAL,                    //正常状态
            PROP_WAIT_CLICK,                //等待被点击
            PROP_MOVE_TARGET,               //开始朝目标点移动，增加了按钮
            DESTROY,                        //销毁
            DELAY_ADD,                      //等待添加
            PROP_OTHER_WAIT,                //抛出物品，反弹玩家未自己点击的时候
            SOON_DESTROY,                   //道具快消失的时候闪黄色
            PROP_BEFORE_NORMAL,             //出现前
            PROP_GET_READY,                 //多个道具一起出现
        }
        //--------------------------该类接口方法
        public BY_PropBase()
        {

        }

        /// <summary>
        /// 设置该道具的状态信息：ID，位置等等
        /// </summary>
        /// <param name="generalInfo">从服务器中得到的信息</param>
        /// <param name="parent">预设的父亲容器</param>
        public virtual void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            // Props are recycled through idle lists, so any body reference left from earlier use
            // is dropped first.
            m_dropPropObj = null;
            m_iPos = generalInfo.iPos;
            m_vAimPos = vAimPos;
            m_vAppearPos = generalInfo.position;
            // A prop is the local player's own when its seat equals the player's table number.
            m_bSelf = (generalInfo.iPos == GDUtil.myPlay.m_iTableNumExtra);
            m_parent = parent;
            m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
            m_iShotId = generalInfo.iShotId;
            m_iClickId = generalInfo.iClickId;
            m_iPropId = generalInfo.iPropId;
            m_iPropNum = generalInfo.iPropNum;
        }

        /// <summary>
        /// 抽象道具主动销毁自己，返还预设资源
        /// </summary>
        public virtual void Destroy()
        {
            // A null body is allowed, as in a second Destroy; status still ends in DESTROY and
            // m_bSelf is cleared, which stops subclass Destroy from repeating owner-only steps.
            if (null != m_dropPropObj)
            {
                BY_GameContain.Instance().ReturnGameObject(m_key, m_dropPropObj, true);
            }
            m_dropPropObj = null;
            m_bSelf = false;
            m_iDropPropStatus = PROP_STATUS.DESTROY;
        }

        /// <summary>
        /// 刷新该道具的状态，每帧的Update()中调用
        /// </summary>
        public virtual void Update()
        {


        }

        //若是道具，则吸收
        public virtual void PickUp(GameObject go)
        {
        }

        /// <summary>
        /// Null before a subclass attaches a body and after Destroy.
        /// </summary>
        public GameObject GetBody()
        {
            return m_dropPropObj;
        }

        /// <summary>
        /// Does nothing here; DelayAllItemDisappearTime calls it on every live prop.
        /// </summary>
        public virtual void AddWaitClickTime(int delay)
        {

        }
    }
}
