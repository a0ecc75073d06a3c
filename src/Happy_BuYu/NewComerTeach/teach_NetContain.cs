/*
 * Pools and updates the teaching scene's nets. Init seeds 30 idle normal nets. Each Update first
 * advances every active net and moves any net that reached DESTROY into the idle list for its
 * type. It then drains pending net infos from the game container, activating a net for each one
 * and handing the info back. Idle nets are looked up by type, and a new net is made when that type
 * has none left.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_NetContain
    {
        public List<Teach_NetBase> m_lisNets = new List<Teach_NetBase>(); //当前网对象列表
        public Dictionary<BY_GameGlobalParam.NetClassType, List<Teach_NetBase>> m_dicIdleNets = 
            new Dictionary<BY_GameGlobalParam.NetClassType, List<Teach_NetBase>>(); //闲置网对象列表

        GameObject m_netContain = new GameObject("netContain");

		public Teach_NetContain()
		{

		}

        public void Init()
        {
            m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL] = new List<Teach_NetBase>();
            for (int i = 0; i < 30; i++)
            {
				m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL].Add(new Teach_NetBase());
            }
        }

        public void Update()
        {
			for( int i = 0; i < m_lisNets.Count; i++)
			{
				m_lisNets[i].UpdateNet();

                if (m_lisNets[i].GetNetStatus() == Teach_NetBase.NET_STATUS.DESTROY)
				{
                    // Creates an idle list for a net type seen for the first time.
                    if (!m_dicIdleNets.ContainsKey(m_lisNets[i].GetNetClassType()))
                    {
                        m_dicIdleNets[m_lisNets[i].GetNetClassType()] = new List<Teach_NetBase>();
                    }
                    m_dicIdleNets[m_lisNets[i].GetNetClassType()].Add(m_lisNets[i]);
					m_lisNets.RemoveAt(i);
					// Stepping the index back after RemoveAt keeps the next net from being
					// skipped.
					i--;
				}
			}

            //向网容器中添加网对象	
            while (true)
            {
                // Loops until the container has no pending info left. Each info is handed back
                // after the net is set up.
                NetGeneralInfo netGeneral = Teach_GameContain.Instance().GetNetGeneral();
                if (netGeneral == null)
                {
                    break;
                }

                AddNet(netGeneral);
                Teach_GameContain.Instance().ReturnNetGeneral(netGeneral);
            }
        }

		//增加网 
		public void AddNet( NetGeneralInfo netGeneral )
		{
			//从闲置对象列表中查找可用对象
            Teach_NetBase net = null;
            if (!m_dicIdleNets.ContainsKey(netGeneral.netType) || m_dicIdleNets[netGeneral.netType].Count <= 0)
			{
				//没有闲置对象，创建一个新的
				net = new Teach_NetBase();
			}
			else
			{
				//有闲置对象，直接从闲置对象中取
				net = m_dicIdleNets[netGeneral.netType][0];
                // Takes the first idle net; SetNetInfo resets its state before it is reused.
                m_dicIdleNets[netGeneral.netType].RemoveAt(0);
			}

			net.SetNetInfo( netGeneral, m_netContain );

			//把激活的对象添加到当前网对象列表中
			m_lisNets.Add( net );
		}
    }
}
