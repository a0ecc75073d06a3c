/*
 * Drives the tutorial's gun, shot, net and prop containers as a lazily created singleton.
 * InitGunSystem builds the four containers and hands them to the Teach_GameContain on the main
 * camera. It must run before the other methods, which forward to those containers. UpdateFiftyMs
 * releases delayed support entries once their countdown ends, and fires automatically while
 * m_bAutoFire is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.Data;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_GunMediator : IGameLogicMediator
    {
        private const string TAG = "Teach_GunMediator ";
        public static Teach_GunMediator m_Instance;
        public const int DELAY_GENERAL_SUPPORT_TIME = 1;
        public static Teach_GunMediator Instance { get { return m_Instance; } }
        public bool m_bAutoFire = false;
        private Teach_GameContain m_gameContain;
        public Teach_GunContain m_gunContain;
        private Teach_ShotContain m_shotContain;
        private Teach_NetContain m_netContain;
        private Teach_PropContain m_propContain;

        /// <summary>
        /// Parallel to m_delaySupportTime: each entry is released when the tick count at the same
        /// index runs out. Both lists must therefore be added to and removed from together.
        /// </summary>
        private List<SupportGeneralInfo> m_delaySupport = new List<SupportGeneralInfo>();
        private List<int> m_delaySupportTime = new List<int>();

        public static Teach_GunMediator CreateInstance()
        {
            if (m_Instance == null)
                m_Instance = new Teach_GunMediator();
            return m_Instance;
        }

        /// <summary>
        /// Only drops the static reference. Containers built by InitGunSystem are not torn down
        /// here.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (m_Instance != null)
            {
                m_Instance = null;
            }
        }

        public void InitGunSystem()
        {
            m_gunContain = new Teach_GunContain();
            m_shotContain = new Teach_ShotContain();
            m_netContain = new Teach_NetContain();
            m_propContain = new Teach_PropContain();
            // The component is added, and SetInstance called, only when it is absent. Either way
            // m_gameContain ends up as the camera's component, the same one
            // Teach_TollGateMediator.InitFishSystem uses.
            if (Camera.main.gameObject.GetComponent<Teach_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<Teach_GameContain>();
                Teach_GameContain.SetInstance(m_gameContain);
            }
            m_gameContain = Camera.main.gameObject.GetComponent<Teach_GameContain>();
            m_gameContain.InitGunSystem(m_gunContain, m_shotContain, m_netContain, m_propContain);
        }

         #region 炮台系统调用


        public void AddGun()
        {
            Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
            int iDisplayPos = playerNode.m_iDisplayPos;
            // The display position is passed for both position arguments, and the bet value is
            // cast to int.
            m_gunContain.AddGun((int)(playerNode.m_iCurBetValue), true, iDisplayPos, iDisplayPos);
        }

        public void AddGunStatus(int iStatus)
        {
            // Always targets gun index 0.
            m_gunContain.AddGunStatus(0, iStatus);
        }

        public void RemoverGunStatus(int iStatus)
        {
            m_gunContain.RemoveGunStatus(0, iStatus);
        }

        public void GunShot(int iPos, bool bSpr, int iVirtual)
        {
            m_gunContain.GunShot(iPos, bSpr, iVirtual);
        }

        public void SetPauseFire(bool isPause)
        {
            m_gunContain.SetPauseFire(isPause);
        }

        public void ChangeBetSelf()
        {
            m_gunContain.ChangeBet(Teach_PlayerNode.m_instance.m_iDisplayPos);
            m_gunContain.ReRotation(Teach_PlayerNode.m_instance.m_iDisplayPos);
        }

        public void ClearSelfShot()
        {
            m_shotContain.ClearSelfShot();
        }

        public void SetAutoFire(bool isAuto)
        {
            m_bAutoFire = isAuto;
        }
        #endregion



        #region 消息处理
        readonly private Vector3[] m_throwPoints = new Vector3[5] {
                                        new Vector3(0, -100, -1.8f),
                                        new Vector3(-3.5f,-101, 0),
                                        new Vector3(4,-100,-0.5f),
                                        new Vector3(3,-102,0),
                                        new Vector3(-2,-100.5f,1)};

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
        }

        #endregion

        #region 帧更新
        public void UpdateFiftyMs()
        {
            // Each call takes one tick off every pending entry. An entry that reaches 0 is handed
            // to the game container and removed, and i is stepped back so the entry shifting into
            // its slot is still counted down this call. For example, ticks [1, 3] become [2] after
            // one call, with the first entry dispatched.
            for (int i = 0; i < m_delaySupportTime.Count; ++i)
            {
                --m_delaySupportTime[i];
                if (m_delaySupportTime[i] > 0)
                    continue;                
                m_gameContain.AddSupportGeneralInfo(m_delaySupport[i]);
                m_delaySupport.RemoveAt(i);
                m_delaySupportTime.RemoveAt(i);
                --i;
            }
            // While enabled, auto fire attacks once per call.
            if (m_bAutoFire)
                m_gunContain.AttackDirectly();
        }
        #endregion
    }
}
