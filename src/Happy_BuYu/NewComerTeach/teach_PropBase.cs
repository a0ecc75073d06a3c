/*
 * Holds the base state for a dropped prop in the teaching scene. SetDropPropInfo copies the seat,
 * ids, count and positions from the drop info. It marks the prop as the local player's when the
 * seat matches, and starts it in PROP_NORMAL. Subclasses supply the body, the pool key, and the
 * update and pick-up behaviour. Destroy hands the body back to the pool under m_key, clears the
 * local flag and marks the prop DESTROY.
 */
#region

using Happy_BuYu.Game;
using UnityEngine;
using PokerCommon.Util;

#endregion

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_PropBase
    {
        public enum PROP_STATUS
        {
            PROP_NORMAL, //普通状态
            PROP_WAIT_CLICK, //等待玩家点击状态
            PROP_MOVE_TARGET, //移动到终点状态
            DESTROY, //删除状态
            DELAY_ADD, //延时添加状态
            PROP_OTHER_WAIT, //等待玩家处理其他事件状态
            SOON_DESTROY, //等待删除状态
        }

        //////////////////////////////////////////////////////////////////////////
        //                            变量
        //////////////////////////////////////////////////////////////////////////

        protected int m_iPos; //坐位
        protected int m_iShotId; //掉落子弹ID
        protected bool m_bSelf; //是否自己

        protected int m_iClickId; //掉落单据ID
        protected int m_iPropId; //道具ID
        protected int m_iPropNum; //道具数量

        protected GameObject m_parent; //父节点
        protected GameObject m_dropPropObj; //本道具对象


        /// <summary>
        /// Pool key for the body. Destroy returns m_dropPropObj under this key, so the two must be
        /// set together.
        /// </summary>
        protected string m_key = string.Empty;
        public PROP_STATUS m_iDropPropStatus; //道具对象状态
        public Vector3 m_vAimPos = new Vector3( 0, 0, 0 ); //目标点

        protected Vector3 m_vAppearPos = new Vector3( 0, 0, 0 ); //飞出位置

        public BY_GameGlobalParam.PropFlayClassType m_propFlayType; //道具飞行类型

        public Teach_PropBase ()
        {
        }

        //////////////////////////////////////////////////////////////////////////
        //                           相关方法	
        //////////////////////////////////////////////////////////////////////////

        //设值
        virtual public void SetDropPropInfo( PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent )
        {
            // Clears any body left from an earlier use, so a reused prop starts without one.
            m_dropPropObj = null;
            m_iPos = generalInfo.iPos;
            m_vAimPos = vAimPos;
            m_vAppearPos = generalInfo.position;
            m_bSelf = generalInfo.iPos == GDUtil.myPlay.m_iTableNumExtra;
            m_parent = parent;

            //初始状态
            m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;

            m_iShotId = generalInfo.iShotId;

            m_iClickId = generalInfo.iClickId;
            m_iPropId = generalInfo.iPropId;
            m_iPropNum = generalInfo.iPropNum;
        }

        //删除
        virtual public void Destroy()
        {
            // A prop that never got a body is still marked destroyed, without touching the pool.
            if( m_dropPropObj != null )
            {
                Teach_GameContain.Instance().ReturnGameObject( m_key, m_dropPropObj, true );
            }

            m_dropPropObj = null;
            m_bSelf = false;
            m_iDropPropStatus = PROP_STATUS.DESTROY;
        }

        //更新
        virtual public void Update()
        {
        }

        // 玩家点击道具
        virtual public void PickUp( GameObject go )
        {
        }

        //获取对象
        public GameObject GetBody()
        {
            return m_dropPropObj;
        }

        virtual public void AddWaitClickTime( int delay )
        {
        }
    }
}
