/*
 * Runs one collision pass. A fresh list of every fish is built as the bumpable targets, then each
 * shot, net and support object tests itself against that same list. Because the targets are copied
 * into a new list on each call, the loops see the fish set as it was when the pass began, even if
 * a fish container changes during it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_CollisionOperator
    {
        //--------------------------成员属性
        private BY_ShotContain m_shotContains;
        private BY_FishContain m_fishContains;
        private BY_NetContain m_netContains;
        private BY_FishShotContain m_fishShotContains;
        private BY_SupportContain m_supportContains;
        //--------------------------接口方法
        /// <summary>
        /// 构造方法：接收客户端的管理类
        /// </summary>
        /// <param name="fishContain"></param>
        /// <param name="netContain"></param>
        /// <param name="shotContain"></param>
        public BY_CollisionOperator(BY_ShotContain shotContain, BY_FishContain fishContain, 
                                    BY_NetContain netContain,BY_FishShotContain fishShotContain,BY_SupportContain supportContain)
        {
            m_shotContains = shotContain;
            m_fishContains = fishContain;
            m_netContains = netContain;
			m_fishShotContains = fishShotContain;
            m_supportContains= supportContain;
        }

        public void UpdateCollisionOperate()
        {
            //更新“检测碰撞的物体”与“被碰撞的物体”碰撞目标列表
            int i = 0;
            // Fish are added as BY_IBumped so all three object kinds share one target list; the
            // testing order is shots, then nets, then supports.
            List<BY_IBumped> beBumps = new List<BY_IBumped>();
            for (i = 0; i < m_fishContains.m_lisFishs.Count; i++)
            {
                beBumps.Add(m_fishContains.m_lisFishs[i]);
            }
            //更新碰撞检测目标列表
            for (i = 0; i < m_shotContains.m_lisShots.Count; i++)
            {
                m_shotContains.m_lisShots[i].CollisionObject(beBumps);
            }
            for (i = 0; i < m_netContains.m_lisNets.Count; i++)
            {
                m_netContains.m_lisNets[i].CollisionObject(beBumps);
            }
            for(i = 0; i < m_supportContains.m_lisSupports.Count; i++)
            {
                m_supportContains.m_lisSupports[i].CollisionObject(beBumps);
            }
        }
    }
}
