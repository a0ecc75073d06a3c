/*
 * Models one fishing net in the teaching scene. SetNetInfo takes the net body from the pool,
 * positions it, and copies the fish lists carried by the net info. Each collision pass calls
 * CollisionObject. For the local player's net, it uses the teaching step and a random roll to
 * decide which listed fish die, and reports them to the fish container and the table item. After
 * its first collision check a net enters HAVE_COLLISION and stays for 60 updates. It is then
 * returned to the pool and marked DESTROY, so its container can reuse it.
 */
#region

using Happy_BuYu.Game;
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

#endregion

namespace Happy_BuYu.NewComerTeach
{
    //////////////////////////////////////////////////////////////////////////
    //                       网对象类
    //////////////////////////////////////////////////////////////////////////
    public class Teach_NetBase : BY_IBump
    {
        //////////////////////////////////////////////////////////////////////////
        //                       相关枚举
        //////////////////////////////////////////////////////////////////////////

        //状态
        public enum NET_STATUS
        {
            NORMAL, //普通状态
            HAVE_COLLISION, //可碰撞状态	
            DESTROY, //删除状态
        }

        //////////////////////////////////////////////////////////////////////////
        //                      相关变量
        //////////////////////////////////////////////////////////////////////////

        private const int m_iMaxUpdate = 60; //网对象最大更新帧数

        protected int m_iPos; //坐位
        protected bool m_bSelf; //是否本机

        protected int m_iNetID; //网唯一ID
        protected uint m_iBetValue; //发射时押注值
        protected int m_iNetBodyID; //网皮肤ID
        protected string key = string.Empty;
        protected GameObject m_netBody; //网本身
        protected Vector3 m_position; //当前位置
        protected int m_iCollisionRadius; //碰撞检测半径
        /// <summary>
        /// Counts the updates spent in HAVE_COLLISION. SetNetInfo resets it, so a reused net starts
        /// from zero.
        /// </summary>
        private int m_iCollisionUpdate; //对象存在帧数		

        protected NET_STATUS m_iNetStatus; //网对象状态
        protected BY_GameGlobalParam.NetClassType m_iNetType; //网对象类型

        /// <summary>
        /// The net's screen-space position, refreshed only for the local player's nets while they
        /// are in NORMAL state.
        /// </summary>
        protected CollisionPoint m_CollisionPoint = new CollisionPoint();

        /// <summary>
        /// Parallel lists in which index i of each list describes the same fish. SetNetInfo
        /// replaces them with the lists from the net info.
        /// </summary>
        public List<int> m_lisFishMainId = new List<int>();
        public List<int> m_lisFishSubId = new List<int>();
        public List<int> m_lisFishType = new List<int>();

        private bool m_bIsNetRelated; //判断是否是相互关联的网

        public Teach_NetBase ()
        {
        }

        //设值
        virtual public void SetNetInfo( NetGeneralInfo netGeneral, GameObject parent )
        {
            m_iCollisionUpdate = 0;

            m_iNetID = netGeneral.iNetID;
            m_position = netGeneral.position;
            m_iPos = netGeneral.iPos;
            // The net counts as local when its seat matches the local player's table number.
            m_bSelf = (netGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);

            m_iNetStatus = NET_STATUS.NORMAL;

            m_iBetValue = netGeneral.iBetValue;
            m_iNetBodyID = netGeneral.iNetBodyType;

            key = GetAssetKey();
            // The key is kept so Destroy returns the body to the same pool.
            m_netBody = Teach_GameContain.Instance().GetGameObject( key );
            m_netBody.transform.parent = parent.transform;
            m_netBody.transform.localPosition = m_position;
            m_netBody.SetActive( true );

            // The radius scales with screen width against a base of 1200. A 2400-wide screen gives
            // 50 * 2400 / 1200 = 100, and the integer division truncates.
            const int iRadiusBaseValue = 50;
            m_iCollisionRadius = iRadiusBaseValue * BY_GlobalData.w_Screen /
                                 1200;

            m_lisFishMainId = netGeneral.lisFishMainId;
            m_lisFishSubId = netGeneral.lisFishSubId;
            m_lisFishType = netGeneral.lisFishType;

            m_bIsNetRelated = false;

            // The first screen point is computed right away, so it is valid before the first
            // update.
            ComputeCollisionPoint();
        }

        virtual protected string GetAssetKey()
        {
            return "Game/net/prefab/net_" + m_iNetBodyID;
        }

        // 删除
        virtual public void Destroy()
        {
            Teach_GameContain.Instance().ReturnGameObject( key, m_netBody, true );
            m_netBody = null;

            m_iNetStatus = NET_STATUS.DESTROY;
        }

        //碰撞检测——实现接口
        virtual public bool CollisionObject( List<BY_IBumped> bumpedObjs )
        {
            // Another seat's net does not resolve hits. Its first check only moves it to
            // HAVE_COLLISION, which starts its display timer.
            if( !m_bSelf &&
                m_iNetStatus == NET_STATUS.NORMAL )
            {
                m_iNetStatus = NET_STATUS.HAVE_COLLISION;
                return false;
            }

            //只对自己的碰撞检测
            if(! m_bSelf || m_iNetStatus != NET_STATUS.NORMAL )
            {
                return false;
            }

            var params_ = GDUtil.globalParams as BY_GameGlobalParam;
            var p = Teach_PlayerNode.m_instance;

            var bytab = GDUtil.tableItem as BY_GameTableItem;


            // Set before any result is worked out, so this net resolves only once, even on the
            // early return below.
            m_iNetStatus = NET_STATUS.HAVE_COLLISION;

            // If the net id is listed as a failed shot, it is removed from that list and the
            // method returns before any fish or the shot counter are touched.
            if( p.m_lisFailShot.Contains( m_iNetID ) )
            {
                p.m_lisFailShot.Remove( m_iNetID );
                return true;
            }

            // Builds one dead-fish record per listed fish, with every prop, equipment and
            // extra-gold field zeroed. The teaching-step rules below may add a prop.
            List<object> lisls = new List<object>();
            for( int i = 0; i < m_lisFishMainId.Count; i++ )
            {
                LogicFishDeadInfo fishDeadInfo = new LogicFishDeadInfo();

                fishDeadInfo.iFishType = (ushort)m_lisFishType[i];
                fishDeadInfo.iMainID = m_lisFishMainId[i];
                fishDeadInfo.iSubID = m_lisFishSubId[i];
                fishDeadInfo.iPropOneId = 0;
                fishDeadInfo.iPropOneNum = 0;
                fishDeadInfo.iPropTwoId = 0;
                fishDeadInfo.iPropTwoNum = 0;

                fishDeadInfo.iPropOneClickId = 0;
                fishDeadInfo.iPropTwoClickId = 0;

                fishDeadInfo.iEquipmentID = 0;
                fishDeadInfo.iEquipClickID = 0;
                fishDeadInfo.iExtraGoldNum = 0;

                fishDeadInfo.sPropID1Extra = 0;
                fishDeadInfo.sPropID2Extra = 0;

                lisls.Add( fishDeadInfo );
            }

            // Records the bet and seat of the net being resolved on the table item.
            bytab.m_iLastBetValue = (int)m_iBetValue;
            bytab.m_iLastPos = m_iPos;

            // The roll falls in 0 up to, but not including, the first bumped fish's gold times
            // 100, and a kill needs a roll below 100. A fish worth 5 gold therefore dies on 100 of
            // 500 values, one time in five.
            int roll = UnityEngine.Random.Range( 0, (bumpedObjs[0] as Teach_FishBase).m_iGold * 100 );
            // Players below the guaranteed-hit gold amount always hit.
            if( p.m_iCurGlodNum < BY_NewComerTeachData.iCertainlyHitGold )
            {
                roll = 1;
            }
            // The teaching steps override the roll. Step two always hits. Steps three and six hit
            // only when their bullet counter reads 8 or 6, which also clears the player's own
            // shots; otherwise they miss.
            if( UI_NewPlayerTeach.self != null )
            {
                if( UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Two )
                {
                    roll = 1;
                }
                else if( UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three )
                {
                    if( UI_NewPlayerTeach.self.GetBullet() == 8 )
                    {
                        roll = 1;
                        Teach_ShotContain.m_instance.ClearSelfShot();
                    }
                    else
                    {
                        roll = 100;
                    }
                }
                else if( UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Six )
                {
                    if( UI_NewPlayerTeach.self.GetBullet2() == 6 )
                    {
                        roll = 1;
                        Teach_ShotContain.m_instance.ClearSelfShot();
                    }
                    else
                    {
                        roll = 100;
                    }
                }
            }
            if( roll < 100 )
            {
                // The table's list of the last dead fish is cleared and refilled only on a hit.
                bytab.m_lisLastDeadFishInfo.Clear();
                for( int j = 0; j < lisls.Count; j++ )
                {
                    var fish = lisls[j] as LogicFishDeadInfo;
                    // While the teaching UI is open, each of the three scripted fish dies only in
                    // its own step and is skipped in the others. In step three, fish type 72 also
                    // carries prop id 1 with a count of 2.
                    if( UI_NewPlayerTeach.self != null )
                    {
                        if( ( fish.iMainID == 100001 ) && ( fish.iSubID == 20 ) )
                        {
                            if( UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Two )
                            {
                                UI_NewPlayerTeach.self.doNext = true;
                            }
                            else
                                continue;
                        }
                        else if( ( fish.iMainID == 100005 ) && ( fish.iSubID == 1 ) )
                        {
                            if( UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three )
                            {
                                if( fish.iFishType == 72 )
                                {
                                    fish.iPropOneId = 1;
                                    fish.iPropOneNum = 2;
                                }
                            }
                            else
                                continue;
                        }
                        else if( ( fish.iMainID == 100006 ) && ( fish.iSubID == 1 ) )
                        {
                            if( UI_NewPlayerTeach.self.teachStep != UI_NewPlayerTeach.Teach_Step.Step_Six )
                                continue;
                        }
                    }
                    bytab.m_lisLastDeadFishInfo.Add( fish );

                    Teach_MusicMediator.CreateInstance().HandleFishDeadMusic();

                    Teach_FishContain.m_instance.FishDead( fish.iMainID, fish.iSubID, fish.iFishType, fish.iExtraGoldNum );
                }
            }
            // Decremented for every local net that reaches the hit check, whether or not anything
            // died.
            p.m_iCurExistsShot--;

            return true;
        }

        // 更新 
        virtual public void UpdateNet()
        {
            // Checked before the point update, so a destroyed net never reads its released body.
            if( JudgeDestroy() )
            {
                Destroy();
                return;
            }
            ComputeCollisionPoint();
        }

        // 判断删除
        virtual protected bool JudgeDestroy()
        {
            if( m_iNetStatus == NET_STATUS.HAVE_COLLISION )
            {
                // Counts only in HAVE_COLLISION, so a NORMAL net never expires here.
                m_iCollisionUpdate++;
                if( m_iCollisionUpdate >= m_iMaxUpdate )
                {
                    return true;
                }
            }

            return false;
        }

        //计算碰撞检测点
        virtual protected void ComputeCollisionPoint()
        {
            // Only local nets in NORMAL state need a point, matching the gate in CollisionObject.
            if( ! m_bSelf || m_iNetStatus != NET_STATUS.NORMAL )
            {
                return;
            }

            Vector3 vPos;
            // Maps the body's world position through the gun camera to screen pixels, truncated to
            // int.
            vPos = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint( m_netBody.transform.position );

            m_CollisionPoint.x = (int)vPos.x;
            m_CollisionPoint.y = (int)vPos.y;
        }

        //获取状态
        virtual public NET_STATUS GetNetStatus()
        {
            return m_iNetStatus;
        }

        //获取类型
        virtual public BY_GameGlobalParam.NetClassType GetNetClassType()
        {
            return m_iNetType;
        }
    }
}
