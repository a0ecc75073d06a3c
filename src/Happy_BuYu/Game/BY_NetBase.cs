/*
 * Builds nets from server info. Each net takes a pooled prefab, places it, and on each update
 * tracks its screen point until it registers a collision. For the local player's net, the first
 * CollisionObject call sends a hit request listing the caught fish, or every live related fish
 * when one is related. If bLockSpeedSlow() returns true, it also sends a second request for fish
 * whose speed reads 1. Other players' nets only switch to the collided state. After a collision a
 * net lingers for m_iMaxUpdate updates, then gives its prefab back; subclasses swap the prefab or
 * turn collision off.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 抽象炮弹中的网的基类
    /// 实现BY_IBump接口，说明该类是可碰撞物
    /// 一定要写新类时 请继承该类
    /// </summary>
    public class BY_NetBase : BY_IBump
    {
        //--------------------------成员属性
        private const string TAG = "BY_NetBase ";
        /// <summary>
        /// Pool key the body was taken with; Destroy hands the body back under this same key.
        /// </summary>
        protected string key = string.Empty;

        //存放网预设的名称
        private const int m_iMaxUpdate = 60;                //当碰撞时，最多保持60个循环。使得鱼网下落到底后 稍稍保持不动一会
        protected int m_iPos;                          //该网所属位置        
        protected bool m_bSelf;                             //该网是否属于“玩家”网
        protected int m_iNetID;                             //该网ID协议中给出
        protected uint m_iBetValue;                         //该网的倍数协议中给出
        protected int m_iCollisionRadius;                   //该网半径用来检测碰撞
        //client
        protected int m_iNetBodyID;                         //该网的种类        
        protected GameObject m_netBody;                     //该网对应的的Game Object实体
        protected Vector3 m_position;                       //Game Object位置                       
        /// <summary>
        /// Screen pixel position of the net, refreshed only for the local player's net while it is
        /// NORMAL.
        /// </summary>
        protected CollisionPoint m_CollisionPoint = new CollisionPoint();
        private int m_iCollisionUpdate = 0;                 //碰撞后，循环计时器管理；大于m_iMaxUpdate后删除该网
        protected NET_STATUS m_iNetStatus = NET_STATUS.NORMAL;
        protected BY_GameGlobalParam.NetClassType m_iNetType = BY_GameGlobalParam.NetClassType.NET;

        //和捕中相联系的鱼
        public List<int> m_lisFishMainId = new List<int>();
        /// <summary>
        /// Parallel to m_lisFishMainId: entry i of the main id, sub id and type lists together
        /// describe one caught fish.
        /// </summary>
        public List<int> m_lisFishSubId = new List<int>();
        public List<int> m_lisFishType = new List<int>();
        private bool m_bIsNetRelated = false;                //是否网中包含和捕中相联系的鱼


        //------------------------接口方法
        /// <summary>
        /// 设置该网的状态信息：ID，位置等等
        /// </summary>
        /// <param name="netGeneral">从服务器中得到的信息</param>
        /// <param name="parent">预设的父亲容器</param>
        public virtual void SetNetInfo(NetGeneralInfo netGeneral, GameObject parent)
        {
            // Linger counter and status are reset so this net's timer starts from zero.
            m_iCollisionUpdate = 0;
            m_iNetID = netGeneral.iNetID;
            m_position = netGeneral.position;
            m_iPos = netGeneral.iPos;
            // The net belongs to the local player when its seat equals the player's table number.
            m_bSelf = (netGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);
            m_iNetStatus = NET_STATUS.NORMAL;
            m_iBetValue = netGeneral.iBetValue;
            m_iNetBodyID = netGeneral.iNetBodyType;

            key = GetAssetKey();
            // The body is reparented before being placed, so the position below is relative to
            // parent.
            m_netBody = BY_GameContain.Instance().GetGameObject(key);
            m_netBody.transform.parent = parent.transform;

            //首先 初始化位置
            m_netBody.transform.localPosition = m_position;
            m_netBody.SetActive(true);

            const int ballRadiusbase = 50;
            // Integer math scales 50 by screen width over 1200: a width of 1920 gives 50*1920/1200
            // = 80, and a width of 1000 gives 41 after truncation.
            m_iCollisionRadius = ballRadiusbase * BY_GlobalData.w_Screen / 1200;

            //和捕中相联系的鱼
            m_lisFishMainId = netGeneral.lisFishMainId;
            m_lisFishSubId = netGeneral.lisFishSubId;
            m_lisFishType = netGeneral.lisFishType;
            m_bIsNetRelated = false;
            // The first screen point is computed at once, so it is set before the first UpdateNet.
            ComputeCollisionPoint();
        }
        
        /// <summary>
        /// 获得网预设的名称，派生类重载进行该操作
        /// </summary>
        /// <returns>返回网预设的名称</returns>
        protected virtual string GetAssetKey()
        {
            // For example, body type 3 gives the key ending in net_3.
            return "Game/net/prefab/net_" + m_iNetBodyID;
        }

        /// <summary>
        /// 抽象类弹中的网主动销毁自己，返还预设资源
        /// </summary>
        public virtual void Destroy()
        {
            BY_GameContain.Instance().ReturnGameObject(key, m_netBody, true);
            m_netBody = null;
            // With status DESTROY, JudgeDestroy stops counting and ComputeCollisionPoint skips the
            // null body.
            m_iNetStatus = NET_STATUS.DESTROY;
        }


        //碰撞消息接口
        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Every net reports collision on its first call whatever bumpedObjs holds. Another
            // player's net only switches to HAVE_COLLISION and returns false, and any net no
            // longer NORMAL falls through to the final false.
            if (!m_bSelf && NET_STATUS.NORMAL == m_iNetStatus)            //如果不是主机“玩家”的网，发现其碰撞后直接拿走
            {
                m_iNetStatus = NET_STATUS.HAVE_COLLISION;
                return false;
            }
            if (m_bSelf && NET_STATUS.NORMAL == m_iNetStatus)
            {

                BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                BY_GameTableItem m_arrTable = GDUtil.tableItem as BY_GameTableItem;

                // Status changes before anything is sent, so later calls skip this block and the
                // request goes out at most once per net.
                m_iNetStatus = NET_STATUS.HAVE_COLLISION;

                // A net id listed in m_lisFailShot is consumed here: the id is removed and nothing
                // is sent, yet the net still counts as collided and returns true.
                if (myPlay.m_lisFailShot.Contains(m_iNetID))
                {
                    myPlay.m_lisFailShot.Remove(m_iNetID);
                    return true;
                }
                UdpShotNetReqSmall netReqSmall = new UdpShotNetReqSmall();
                netReqSmall.cMsgType = 6;
                netReqSmall.cShotID = (byte)m_iNetID;
                // Starts as the full list count, related fish included; when none is related it
                // equals the number of fish entries added below.
                netReqSmall.cFishNum = (byte)m_lisFishMainId.Count;
                List<object> listMsg = new List<object>();
                listMsg.Add(netReqSmall);
                for (int i = 0; i < m_lisFishMainId.Count; i++)
                {
                    UdpShotDeadFishInfoDef fishInfo = new UdpShotDeadFishInfoDef();
                    fishInfo.sFishType = (ushort)m_lisFishType[i];
                    // A related fish from this net is not sent on its own; it only flags the net
                    // so that the scan below sends related fish from the whole fish container.
                    if (BY_GameGlobalParam.IsRelatedFish(m_lisFishType[i]))
                    {
                        m_bIsNetRelated = true;
                        //因为要把捕中关系的鱼都找出来，
                        //所以这个i中含有的关系鱼的信息在下面的处理中都要被清除
                        continue;
                    }
                    fishInfo.iFishMainID = (uint)m_lisFishMainId[i];
                    fishInfo.cFishSubID = (byte)m_lisFishSubId[i];
                    fishInfo.cExtraInfo = 0;
                    listMsg.Add(fishInfo);
                }
                // When a related fish was hit, cFishNum becomes the count of all entries, the
                // plain fish added earlier and the related fish added below.
                if (m_bIsNetRelated)
                {
                    int relateNum = 0;
                    List<BY_FishBase> m_lisFishs = BY_FishContain.m_instance.m_lisFishs;
                    for (int i = 0; i < m_lisFishs.Count; ++i)
                    {
                        if (BY_GameGlobalParam.IsRelatedFish(m_lisFishs[i].m_iFishType))
                        {
                            // Related fish that are dead, entering the screen, destroyed, out of
                            // board or in SPASTICITY_FISH_STATUS are skipped; each other related
                            // fish is added.
                            if (m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
                                m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.ENTER_SCREEN_STATUS ||
                                m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
                                m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS ||
                                m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
                            {
                                continue;
                            }
                            UdpShotDeadFishInfoDef fishInfo = new UdpShotDeadFishInfoDef();
                            fishInfo.sFishType = (ushort)m_lisFishs[i].m_iFishType;
                            fishInfo.iFishMainID = (uint)m_lisFishs[i].m_iMainID;
                            fishInfo.cFishSubID = (byte)m_lisFishs[i].m_iSubID;
                            fishInfo.cExtraInfo = 0;
                            listMsg.Add(fishInfo);
                            relateNum++;
                        }
                    }
                    // Example: the net lists 3 fish with one related, so 2 plain entries go in;
                    // with 4 live related fish on screen, listMsg holds 1+2+4 = 7 items and
                    // cFishNum becomes 6.
                    netReqSmall.cFishNum = (byte)(listMsg.Count - 1);
                }
                if (GameSet.isPrint_Frequent && CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "发送 0x06 客户端命中鱼请求");
                }
                // The hit request goes out on dispatch id 6 to the fish child key.
                PokerCommon.Util.DispatcherUtil.SendMsg(6, listMsg, globalParams.m_strFishChildKey);
                //添加发送减速消息
                if (!myPlay.bLockSpeedSlow())
                {
                    return true;
                }
                int slowNum = 0;
                // Counts this net's fish whose speed reads exactly 1, related ones included,
                // reading the sub id list at the same index as the main id list.
                for (int i = 0; i < m_lisFishMainId.Count; i++)
                {
                    if (m_arrTable.m_fishSpeStatusData.GetSpeed(m_lisFishMainId[i], m_lisFishSubId[i]) == 1f)
                    {
                        slowNum++;

                    }
                }
                // With no fish at speed 1 there is nothing to slow, so no second message is sent.
                if (slowNum <= 0)
                {
                    return true;
                }
                // The count pass and the build pass use the same speed test, so cFishNum matches
                // the entries that follow: 2 of 5 fish at speed 1 gives cFishNum 2 and two
                // entries.
                SlowDownFishReq slowDownFishReq = new SlowDownFishReq();
                slowDownFishReq.cShotID = (byte)m_iNetID;
                slowDownFishReq.iPos = (byte)myPlay.m_iTableNumExtra;
                slowDownFishReq.cFishNum = (byte)slowNum;
                // A new list is built because the first one was already handed to SendMsg.
                listMsg = new List<object>();
                listMsg.Add(slowDownFishReq);
                for (int i = 0; i < m_lisFishMainId.Count; i++)
                {
                    if (m_arrTable.m_fishSpeStatusData.GetSpeed(m_lisFishMainId[i], m_lisFishSubId[i]) == 1f)
                    {
                        UdpShotDeadFishInfoDef fishInfo = new UdpShotDeadFishInfoDef();
                        fishInfo.sFishType = (ushort)m_lisFishType[i];
                        fishInfo.iFishMainID = (uint)m_lisFishMainId[i];
                        fishInfo.cFishSubID = (byte)m_lisFishSubId[i];
                        fishInfo.cExtraInfo = 0;
                        listMsg.Add(fishInfo);
                    }
                }
                PokerCommon.Util.DispatcherUtil.SendMsg(10, listMsg, globalParams.m_strFishChildKey);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 刷新该网的状态，每帧的Update()中调用
        /// </summary>
        public virtual void UpdateNet()
        {
            //这里主要解决碰撞后，网销毁动作
            if (JudgeDestroy())
            {
                Destroy();
                return;
            }
            // Runs only when the net was not destroyed in this update.
            ComputeCollisionPoint();
        }

        /// <summary>
        /// 判断鱼网是否需要被销毁
        /// </summary>
        /// <returns></returns>
        protected virtual bool JudgeDestroy()
        {
            if (m_iNetStatus == NET_STATUS.HAVE_COLLISION)
            {
                // Counts only after a collision; the check is >=, so the 60th such call returns
                // true, which is about one second at 60 updates per second.
                m_iCollisionUpdate++;
                if (m_iCollisionUpdate >= m_iMaxUpdate)
                    return true;
            }
            return false;
        }

        protected virtual void ComputeCollisionPoint()
        {
            // Other nets, and nets past NORMAL, keep the last computed point.
            if (m_bSelf && m_iNetStatus == NET_STATUS.NORMAL)
            {
                // Projects the net's world position through the gun camera, and each axis is
                // truncated to an int pixel.
                Vector3 tempPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_netBody.transform.position);
                m_CollisionPoint.x = (int)tempPos.x;
                m_CollisionPoint.y = (int)tempPos.y;
            }
        }


        //----------------------外界接口

        public virtual NET_STATUS GetNetStatus()
        {
            return m_iNetStatus;
        }

        public virtual BY_GameGlobalParam.NetClassType GetNetClassType()
        {
            return m_iNetType;
        }


        //-------------------------该类的成员----------------------
        public enum NET_STATUS
        {
            NORMAL,                 //正常状态
            HAVE_COLLISION,         //发生碰撞
            DESTROY,                //销毁
        }

        //-------------------------从不同“捕鱼子类型”派生的炮弹网----------

    }

    /// <summary>
    /// Net for fish attacks: it has its own fixed prefab and a collision that does nothing, so it
    /// never sends a hit request and its status is never moved off NORMAL by CollisionObject.
    /// </summary>
    public class BY_FishAttckNet : BY_NetBase
    {
        protected override string GetAssetKey()
        {
            return "Game/fishShotNet/prefab/fsn_1";
        }

        //碰撞消息接口
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            //收到网的碰撞消息，不处理
            return false;
        }
    }
    /// <summary>
    /// 玩家开游戏时服务器反回的网 主要用来连击用的
    /// </summary>
    public class BY_VirtualNet : BY_NetBase
    {
        //------------------------接口方法
        /// <summary>
        /// 设置该网的状态信息：ID，位置等等
        /// </summary>
        /// <param name="netGeneral">从服务器中得到的信息</param>
        /// <param name="parent">预设的父亲容器</param>
        public override void SetNetInfo(NetGeneralInfo netGeneral, GameObject parent)
        {
            //需要调用父类
            base.SetNetInfo(netGeneral, parent);
            // Set after the base call, which sets NORMAL; starting in HAVE_COLLISION means the net
            // vanishes after the 60-update linger without ever sending a hit.
            m_iNetType = BY_GameGlobalParam.NetClassType.NET_VIRTUAL;
            m_iNetStatus = NET_STATUS.HAVE_COLLISION;
        }

        /// <summary>
        /// Being empty, this also cancels the screen-point step that the base SetNetInfo calls.
        /// </summary>
        protected override void ComputeCollisionPoint()
        {

        }

        //碰撞消息接口
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            return false;
        }
    }
}
