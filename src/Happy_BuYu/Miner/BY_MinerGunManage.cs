/*
 * Keeps one hook component per seat, each on its own child GameObject under a shared container.
 * AddMinerGun picks the hook type and the array size from the game model, and a seat's slot is its
 * posIndex. The per-seat methods do a bounds and null check and then forward to that seat's hook.
 * The broadcast methods loop over every slot for delayed updates, ship placement, collision
 * checks, show and teardown.
 */
using PokerCommon;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    public class BY_MinerGunManage
    {
        private const string TAG = "BY_MinerGunManage ";
        public BY_HookBase[] m_arrGun;
        /// <summary>
        /// The field initializer creates this container, so constructing the manager already puts
        /// it in the scene. HideUI and ShowUI toggle it, and CleanAllData destroys it.
        /// </summary>
        private GameObject m_gunContain = new GameObject("Obj_MinerGun");

        public BY_MinerGunManage()
        {

        }

        public void AddMinerGun(bool mySelf, byte posIndex)
        {
            GameObject go = new GameObject("gun_" + posIndex);
            go.transform.parent = m_gunContain.transform;
            BY_HookBase hookBase = null;
            // Standalone mode replaces the array with a new one-slot array on each call, so
            // posIndex must be 0. Double and multiplayer modes create their two- or four-slot
            // array only on the first call, which keeps earlier seats.
            if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_STANDALONE_TYPE)
            {
                m_arrGun = new BY_HookBase[1];
                hookBase = go.AddComponent<BY_GunsightBase>();
            }
            else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                if (m_arrGun == null)
                {
                    m_arrGun = new BY_HookBase[2];
                }
                hookBase = go.AddComponent<BY_GunsightDouble>();
            }
            else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
                if (m_arrGun == null)
                {
                    m_arrGun = new BY_HookBase[4];
                }
                hookBase = go.AddComponent<BY_GunsightMultiplayer>();
            }
            // Init runs before the hook is stored. posIndex must be below the array length, or the
            // store throws IndexOutOfRangeException.
            hookBase.Init(mySelf, posIndex);
            m_arrGun[posIndex] = hookBase;
        }

        public void RemoveMinerGun(byte posIndex)
        {
            if (posIndex >= m_arrGun.Length || m_arrGun[posIndex] == null)
            {
                return;
            }
            // Once the slot is emptied, later per-seat calls for this posIndex return early.
            m_arrGun[posIndex].CleanAllData();
            m_arrGun[posIndex] = null;
        }

        public bool AddGunState(byte posIndex, BY_HookBase.Effect_TYPE istatus, object param = null)
        {
            if (posIndex >= m_arrGun.Length || m_arrGun[posIndex] == null)
            {
                return false;
            }
            // Returns false for an out-of-range or empty seat; otherwise it returns whatever the
            // hook reports.
            return m_arrGun[posIndex].AddMinerGunState(istatus, param);
        }

        public void RemoveGunState(byte posIndex, BY_HookBase.Effect_TYPE istatus)
        {
            if (posIndex >= m_arrGun.Length || m_arrGun[posIndex] == null)
            {
                return;
            }
            m_arrGun[posIndex].RemoveMinerGunState(istatus);
        }

        public void UserMinerProp(byte posIndex, BY_MinerPropGoods propGoods)
        {
            if (propGoods == null)
            {
                return;
            }
            if (posIndex >= m_arrGun.Length || m_arrGun[posIndex] == null)
            {
                return;
            }
            ((BY_GunsightDouble)m_arrGun[posIndex]).UserProp(propGoods);
        }

        public void UpdateDelay()
        {
            // This loop and the other broadcast loops below call every slot without a null check,
            // so every slot must hold a hook when they run.
            for (int i = 0; i < m_arrGun.Length; i++)
            {
                m_arrGun[i].UpdateDelay();
            }
        }

        public void HideUI()
        {
            m_gunContain.SetActive(false);
        }

        public void ShowUI()
        {
            for (int i = 0; i < m_arrGun.Length; i++)
			{
                m_arrGun[i].Reset();
			}
            m_gunContain.SetActive(true);
        }

        public void PutShip()
        {
            for (int i = 0; i < m_arrGun.Length; i++)
            {
                m_arrGun[i].PutShip();
            }
        }

        public void DetectionGollider(List<BY_MinerFishBase> lists)
        {
            for (int i = 0; i < m_arrGun.Length; i++)
            {
                m_arrGun[i].DetectionGollider(lists);
            }
        }

        public void CleanAllData()
        {
            for (int i = 0; i < m_arrGun.Length; i++)
            {
                m_arrGun[i].CleanAllData();
            }

            GameObject.Destroy(m_gunContain);
        }
    }
}
