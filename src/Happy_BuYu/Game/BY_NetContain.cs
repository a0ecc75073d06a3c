/*
 * Pools and drives the fish-net objects. Init pre-fills idle lists of normal and virtual nets.
 * Each Update first advances every live net and returns any net in DESTROY status to the idle list
 * for its class type. It then drains pending NetGeneralInfo records from the BY_GameContain
 * singleton, turning each into a live net through AddNet and handing the record back.
 */
namespace Happy_BuYu.Game
{
    using PokerCommon.Util;
    using System.Collections.Generic;
    using UnityEngine;

    public class BY_NetContain
    {
        private GameObject m_netContain = new GameObject("netContain");
        public List<BY_NetBase> m_lisNets = new List<BY_NetBase>();
        /// <summary>
        /// Idle nets keyed by net class type. Init creates the NET_NORMAL and NET_VIRTUAL lists and
        /// Update creates others on demand, so AddNet checks ContainsKey before indexing.
        /// </summary>
        public Dictionary<BY_GameGlobalParam.NetClassType, List<BY_NetBase>> m_dicIdleNets = new Dictionary<BY_GameGlobalParam.NetClassType, List<BY_NetBase>>();

        public void AddNet(NetGeneralInfo netGeneral)
        {
            BY_NetBase item = null;
            // Reuses the oldest idle net of the requested type when one exists; otherwise it
            // builds a new instance of the class for that type.
            if (this.m_dicIdleNets.ContainsKey(netGeneral.netType) && (this.m_dicIdleNets[netGeneral.netType].Count > 0))
            {
                item = this.m_dicIdleNets[netGeneral.netType][0];
                this.m_dicIdleNets[netGeneral.netType].RemoveAt(0);
            }
            else
            {
                // NET_SUPER shares the BY_NetBase class with NET_NORMAL, and poison, ice and dizzy
                // share BY_FishAttckNet.
                switch (netGeneral.netType)
                {
                    case BY_GameGlobalParam.NetClassType.NET_NORMAL:
                    case BY_GameGlobalParam.NetClassType.NET_SUPER:
                        item = new BY_NetBase();
                        break;

                    case BY_GameGlobalParam.NetClassType.NET_POISON:
                        item = new BY_FishAttckNet();
                        break;

                    case BY_GameGlobalParam.NetClassType.NET_ICE:
                    case BY_GameGlobalParam.NetClassType.NET_DIZZY:
                        item = new BY_FishAttckNet();
                        break;

                    case BY_GameGlobalParam.NetClassType.NET_VIRTUAL:
                        item = new BY_VirtualNet();
                        break;
                }
            }
            item.SetNetInfo(netGeneral, this.m_netContain);
            this.m_lisNets.Add(item);
        }

        public void Init()
        {
            this.m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL] = new List<BY_NetBase>();
            // 30 normal nets and 40 virtual nets are built up front, so early shots reuse pooled
            // objects instead of constructing them.
            for (int i = 0; i < 30; i++)
            {
                this.m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL].Add(new BY_NetBase());
            }
            this.m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_VIRTUAL] = new List<BY_NetBase>();
            for (int j = 0; j < 40; j++)
            {
                this.m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_VIRTUAL].Add(new BY_VirtualNet());
            }
        }

        public void Update()
        {
            for (int i = 0; i < this.m_lisNets.Count; i++)
            {
                this.m_lisNets[i].UpdateNet();
                if (this.m_lisNets[i].GetNetStatus() == BY_NetBase.NET_STATUS.DESTROY)
                {
                    if (!this.m_dicIdleNets.ContainsKey(this.m_lisNets[i].GetNetClassType()))
                    {
                        this.m_dicIdleNets[this.m_lisNets[i].GetNetClassType()] = new List<BY_NetBase>();
                    }
                    this.m_dicIdleNets[this.m_lisNets[i].GetNetClassType()].Add(this.m_lisNets[i]);
                    this.m_lisNets.RemoveAt(i);
                    // Steps back after RemoveAt so the net shifted into slot i is still updated
                    // this frame. With [A,B,C] and A destroyed at i=0, i becomes -1, the loop
                    // raises it to 0, and B is processed.
                    i--;
                }
            }
            // Consumes every pending record this frame, and a null from GetNetGeneral ends the
            // method. Each record goes back through ReturnNetGeneral after AddNet has used it.
            while (true)
            {
                NetGeneralInfo netGeneral = BY_GameContain.Instance().GetNetGeneral();
                if (null == netGeneral)
                {
                    return;
                }
                this.AddNet(netGeneral);
                BY_GameContain.Instance().ReturnNetGeneral(netGeneral);
            }
        }
    }
}
