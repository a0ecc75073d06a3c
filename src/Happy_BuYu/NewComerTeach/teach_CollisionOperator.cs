/*
 * Runs one collision pass for the teaching scene. It copies the current fish into a list of
 * bumpable objects. Then every shot, every net and every support object tests itself against that
 * same list, in that order. The containers are passed in at construction and held by reference, so
 * each pass reads their current lists.
 */
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_CollisionOperator
    {
        private Teach_ShotContain m_shotContains; //子弹容器
        private Teach_FishContain m_fishContains; //鱼容器
        private Teach_NetContain m_netContains; //网容器
        private Teach_FishShotContain m_fishShotContains; //鱼子弹容器
        private Teach_SupportContain m_supportContains;


		public Teach_CollisionOperator( Teach_ShotContain shotContain, Teach_FishContain fishContain, Teach_NetContain netContain, Teach_FishShotContain fishShotContain, Teach_SupportContain supportContain )
		{
			m_shotContains = shotContain;
			m_fishContains = fishContain;
			m_netContains = netContain;
            m_fishShotContains = fishShotContain;
			m_supportContains = supportContain;
		}

		public void UpdateCollisionOperate()
		{
			int i = 0;

			// A separate list is built on each call, so changes to the fish container during this
			// pass do not alter what the later loops test against.
			List<BY_IBumped> bumpedObjs = new List<BY_IBumped>();
			for( i = 0; i < m_fishContains.m_lisFishs.Count; i++ )
			{
				bumpedObjs.Add( m_fishContains.m_lisFishs[i] );
			}

			//鱼碰撞子弹
			for( i = 0; i < m_shotContains.m_lisShots.Count; i++ )
			{
                m_shotContains.m_lisShots[i].CollisionObject(bumpedObjs);
			}

			//鱼碰撞网
            for (i = 0; i < m_netContains.m_lisNets.Count; i++)
			{
                m_netContains.m_lisNets[i].CollisionObject(bumpedObjs);
			}

            for( i = 0; i < m_supportContains.m_lisSupports.Count; i++)
            {
                m_supportContains.m_lisSupports[i].CollisionObject(bumpedObjs);
            }
		}
    }
}
