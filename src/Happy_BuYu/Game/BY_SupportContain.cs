/*
 * Keeps the live support objects and a per-type pool of finished ones. Each Update first drains
 * every pending support description from the game container, reusing a pooled object of the same
 * type when one exists. It then updates all live supports and moves any that report DESTROY into
 * the pool. The constructor finds three cameras by name and links them to one CameraShake on the
 * first camera, held in static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using ThinksquirrelSoftware.Utilities;

//对辅助器械进行管理，辅助器械的使用次数会比较少，应该不会有复用这个事情出现
//但是避免垃圾回收机制的垃圾回收，还是缓存起来，每次可能性都不大
namespace Happy_BuYu.Game
{
    public class BY_SupportContain
    {
        /// <summary>
        /// Supports updated each frame, in the order they were added.
        /// </summary>
        public List<BY_SupportBase> m_lisSupports = new List<BY_SupportBase>();
        /// <summary>
        /// Finished supports by type; AddSupport takes from the front of the list for a type before
        /// creating a new object.
        /// </summary>
        Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>> m_dicIdleSupports = new Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>>();
        //挂载辅助物体的对象
        public GameObject m_supportContain = new GameObject("supportContain");
        //所有的摄像机
        public static List<Camera> m_allCamera;
        //摄像机抖动
        public static CameraShake m_shake;
        public BY_SupportContain()
        {
            // Each new container replaces the static camera list and shake component. The three
            // cameras must exist under these names, and the first camera gets a CameraShake added
            // if it has none.
            m_allCamera = new List<Camera>();
            m_allCamera.Add(GameObject.Find("FishMainCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishGunCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishThreeCamera").GetComponent<Camera>());
            m_shake = m_allCamera[0].gameObject.GetComponent<CameraShake>();
            if (m_shake == null)
            {
                m_shake = m_allCamera[0].gameObject.AddComponent<CameraShake>();
            }
            //将相机链接起来   
            for (int i = 1; i < m_allCamera.Count; i++)
            {
                m_shake.cameras.Add(m_allCamera[i]);
            }
        }

        public void Update()
        {
            // GetSupportGeneralInfo is called until it returns null, so every queued support
            // starts in the same frame and gets its first Update in this call.
            while (true)
            {
                SupportGeneralInfo supportGeneral = BY_GameContain.Instance().GetSupportGeneralInfo();
                if (supportGeneral == null)
                {
                    break;
                }
                AddSupport(supportGeneral);
            }
            for (int i = 0; i < m_lisSupports.Count; i++)
            {
                m_lisSupports[i].Update();
                // A support that reaches DESTROY during its Update is pooled at once. Stepping i
                // back after RemoveAt keeps the next support from being skipped.
                if (m_lisSupports[i].GetStatus() == BY_SupportBase.SUPPORT_STATUS.DESTROY)
                {
                    if (!m_dicIdleSupports.ContainsKey(m_lisSupports[i].GetClassType()))
                    {
                        m_dicIdleSupports[m_lisSupports[i].GetClassType()] = new List<BY_SupportBase>();
                    }
                    m_dicIdleSupports[m_lisSupports[i].GetClassType()].Add(m_lisSupports[i]);
                    m_lisSupports.RemoveAt(i);
                    i--;
                }
            }
        }

        private void AddSupport(SupportGeneralInfo supportGeneralInfo)
        {
            BY_SupportBase supportBase = null;
            // A new object is built only when no pooled object of that type exists. SUPPORT_GUARD
            // and unlisted types leave supportBase null, so such descriptions add nothing.
            if (!m_dicIdleSupports.ContainsKey(supportGeneralInfo.supportType) || m_dicIdleSupports[supportGeneralInfo.supportType].Count <= 0)
            {
                switch (supportGeneralInfo.supportType)
                {
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_BOMBER:
                        {
                            supportBase = new BY_SupportBomber();
                            break;
                        }
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_FIGHTER:
                        {
                            supportBase = new BY_SupportFighter();
                            break;
                        }
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_LOGISTIC:
                        {
                            supportBase = new BY_SupportLogistic();
                            break;
                        }
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_GUARD:
                        {
                            break;
                        }
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_MINE:
                        {
                            supportBase = new BY_SupportMine();
                            break;
                        }
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR:
                        {
                            supportBase = new BY_SupportNuclear();
                            break;
                        }
                }
            }
            else
            {
                // A pooled object is taken from the front of its list, and SetSupportInfo below
                // sets it up again before it rejoins the live list.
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
