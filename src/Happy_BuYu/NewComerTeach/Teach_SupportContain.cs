/*
 * Manages support units in the tutorial. Each Update drains pending support descriptions from
 * Teach_GameContain, builds or reuses a support object for each type and parents it under one
 * container object. It then updates every active support and moves destroyed ones into a per-type
 * idle pool. The constructor gathers three scene cameras by name into a static list and sets up a
 * static CameraShake on the first camera, which also drives the other two.
 */
using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon;
using PokerCommon.Util;
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_SupportContain
    {
        public static List<Camera> m_allCamera;
        public static CameraShake m_shake;

        public  List<BY_SupportBase> m_lisSupports = new List<BY_SupportBase>();
        private Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>> m_dicIdleSupports = new Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>>();

        public GameObject m_supportContain = new GameObject("supportContain");

        /// <summary>
        /// The three cameras must already be in the scene, because GameObject.Find returns null for
        /// a missing object and GetComponent would then throw. If a CameraShake is already present
        /// it is reused, and the other two cameras are appended to its list.
        /// </summary>
        public Teach_SupportContain()
        {
            m_allCamera = new List<Camera>();
            m_allCamera.Add(GameObject.Find("FishMainCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishGunCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishThreeCamera").GetComponent<Camera>());
            m_shake = m_allCamera[0].gameObject.GetComponent<CameraShake>();
            if(m_shake == null)
            {
                m_shake = m_allCamera[0].gameObject.AddComponent<CameraShake>();
            }
			for(int i=1;i<m_allCamera.Count;i++)
			{
				m_shake.cameras.Add(m_allCamera[i]);
			}
        }

        public void Update()
        {
            // Drains the pending queue completely before any supports are updated, so supports
            // added in this call are updated in the same call.
            while (true)
            {
                SupportGeneralInfo supportGeneralInfo = Teach_GameContain.Instance().GetSupportGeneralInfo();
                if (supportGeneralInfo == null)
                {
                    break;
                }

                AddSupport(supportGeneralInfo);
            }

            // After RemoveAt the index is stepped back, so the element that moved into slot i is
            // not skipped.
            for (int i = 0; i < m_lisSupports.Count; ++i)
            {
                m_lisSupports[i].Update();
                if (m_lisSupports[i].GetStatus() == BY_SupportBase.SUPPORT_STATUS.DESTROY)
                {
                    if (!m_dicIdleSupports.ContainsKey(m_lisSupports[i].GetClassType()))
                    {
                        m_dicIdleSupports[m_lisSupports[i].GetClassType()] = new List<BY_SupportBase>();
                    }

                    m_dicIdleSupports[m_lisSupports[i].GetClassType()].Add(m_lisSupports[i]);
                    m_lisSupports.RemoveAt(i);
                    --i;
                }
            }
        }

        /// <summary>
        /// Adds the support.
        /// </summary>
        /// <param name="supportGeneralInfo">Support general info.</param>
        private void AddSupport(SupportGeneralInfo supportGeneralInfo)
        {
            BY_SupportBase supportBase = null;
            // Reuses the oldest idle support of the requested type when there is one; otherwise a
            // new object of the matching class is built.
            if (!m_dicIdleSupports.ContainsKey(supportGeneralInfo.supportType) ||
                m_dicIdleSupports[supportGeneralInfo.supportType].Count <= 0)
            {
                switch (supportGeneralInfo.supportType)
                {
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_BOMBER:
                        supportBase = new BY_SupportBomber();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_FIGHTER:
                        supportBase = new BY_SupportFighter();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_LOGISTIC:
                        supportBase = new BY_SupportLogistic();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_GUARD:
                        // No object is built for this type, nor for unknown types, so such
                        // descriptions are dropped by the null check below.
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_MINE:
                        supportBase = new BY_SupportMine();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR:
                        supportBase = new BY_SupportNuclear();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                supportBase = m_dicIdleSupports[supportGeneralInfo.supportType][0];
                m_dicIdleSupports[supportGeneralInfo.supportType].RemoveAt(0);
            }

            if (supportBase != null)
            {
                supportBase.SetSupportInfo(supportGeneralInfo, m_supportContain);
                m_lisSupports.Add(supportBase);
            }
        }
    }
}
