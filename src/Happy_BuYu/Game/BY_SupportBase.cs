/*
 * Base for support items. SetSupportInfo records the seat, owner flag, target position, prop id
 * and power, and resets the frame count. Update advances that count once per call, and Destroy
 * marks the object DESTROY and removes its model. The collision check here always reports no hit;
 * subclasses override it.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;

//对辅助对象的抽象
namespace Happy_BuYu.Game
{
    public class BY_SupportBase : BY_IBump
    {
        public enum SUPPORT_STATUS
        {
            NORMAL,   //正常状态    
            DESTROY   //可以销毁的状态
        }
        //谁的位置
        protected int m_iPos;
        //是不是自己
        protected bool m_bSelf;
        //产生到现在经历的帧数
        protected int m_iCurFrame;
        //激活的辅助道具ID
        protected int m_iPropId;
        //辅助物体的能力
        protected int m_iPower;
        //辅助对象模型
        protected GameObject m_body;
        //父对象
        protected GameObject m_parent;
        //攻击的结束位置
        protected Vector3 m_aimPos = Vector3.zero;
        //种类
        protected BY_GameGlobalParam.SupportClassType m_type;
        //辅助状态   
        protected SUPPORT_STATUS m_status;
        public BY_SupportBase()
        {
        }

        //设置辅助对象数据
        public virtual void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            m_parent = parent;
            m_iPos = supportGeneralInfo.iPos;
            // m_bSelf is true only when the support's seat equals the local player's seat.
            m_bSelf = m_iPos == GDUtil.myPlay.m_iTableNumExtra;
            m_status = SUPPORT_STATUS.NORMAL;
            m_aimPos = supportGeneralInfo.position;
            m_iCurFrame = 0;
            m_iPropId = supportGeneralInfo.iPropId;
            m_iPower = supportGeneralInfo.iPower;
        }

        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            return false;
        }

        public virtual void Update()
        {
            // Subclasses call this first, so their frame checks see the count already advanced;
            // the first call after setup yields 1.
            m_iCurFrame++;
        }

        //销毁对象，所有对象的销毁都要移除此对象
        protected virtual void Destroy()
        {
            // The container checks GetStatus after each Update and moves DESTROY supports to its
            // idle pool. m_body is destroyed only if still set, since a subclass may have
            // destroyed and cleared it already.
            m_status = SUPPORT_STATUS.DESTROY;
            if (m_body!=null)
            {
                GameObject.Destroy(m_body);
            }
        }

        public virtual SUPPORT_STATUS GetStatus()
        {
            return m_status;
        }

        public virtual BY_GameGlobalParam.SupportClassType GetClassType()
        {
            return m_type;
        }
    }
}
