/*
 * Keeps the tutorial's live fish shots and pools finished ones by shot class. Each Update first
 * steps every live shot and moves those whose status is DESTROY into the idle list for their
 * class. It then drains the pending shot records from Teach_GameContain, turning each record into
 * a shot and handing the record back.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_FishShotContain
    {
        /// <summary>
        /// Live shots, stepped in list order each Update.
        /// </summary>
        public List<BY_FishShotBase> m_fishShots = new List<BY_FishShotBase>();

        Dictionary<BY_GameGlobalParam.FishShotClassType, List<BY_FishShotBase>> m_dicIdleFishShots = new Dictionary<BY_GameGlobalParam.FishShotClassType, List<BY_FishShotBase>>();

        /// <summary>
        /// Root scene object, passed to SetShotInfo for every shot.
        /// </summary>
        GameObject m_fishShotContain = new GameObject("fishShotContain");
        public Teach_FishShotContain()
        {
        }
        public void Update()
        {
            for (int i = 0; i < m_fishShots.Count; i++)
            {
                m_fishShots[i].Update();

                if (m_fishShots[i].GetStatus() == BY_FishShotBase.FishShotStatus.DESTROY)
                {
                    // Idle lists are created the first time a shot of a class finishes, keyed by
                    // GetFishShotType.
                    if (!m_dicIdleFishShots.ContainsKey(m_fishShots[i].GetFishShotType()))
                    {
                        m_dicIdleFishShots[m_fishShots[i].GetFishShotType()] = new List<BY_FishShotBase>();
                    }
                    m_dicIdleFishShots[m_fishShots[i].GetFishShotType()].Add(m_fishShots[i]);
                    m_fishShots.RemoveAt(i);
                    i--;
                }
            }
            while (true)
            {
                FishShotGeneralInfo pShot = Teach_GameContain.Instance().GetFishShotGeneralInfo();
                if (pShot == null)
                {
                    break;
                }
                AddShot(pShot);
                Teach_GameContain.Instance().ReturnFishShotGeneral(pShot);
            }
        }

        private void AddShot(FishShotGeneralInfo fishShotGeneral)
        {
            BY_FishShotBase fishShot = null;
            BY_GameGlobalParam.FishShotClassType shotType = fishShotGeneral.iShotType;

            // The firing fish's type can override the record's shot class: FISH_POSION gives the
            // freeze shot, type 5 the puff group attack, and type 4 the seahorse shot.
            if (fishShotGeneral.iFishType == BY_GameGlobalParam.FISH_POSION)
            {
                shotType = BY_GameGlobalParam.FishShotClassType.FISH_OCT_FROZE_SHOT;
            }
            else if (fishShotGeneral.iFishType == 5)
            {
                shotType = BY_GameGlobalParam.FishShotClassType.FISH_PUFF_GROUP_ATTACK;
            }
            else if (fishShotGeneral.iFishType == 4)
            {
                shotType = BY_GameGlobalParam.FishShotClassType.FISH_SEAHORSE_CON_ATTCK;
            }

            // A pooled shot of the class is reused when one is available; otherwise a new one is
            // built for the class. FISH_OCT_BIG_GUN and unlisted classes build nothing, so the
            // record is dropped at the null check.
            if (!m_dicIdleFishShots.ContainsKey(shotType) || m_dicIdleFishShots[shotType].Count <= 0)
            {
                switch (shotType)
                {
                    case BY_GameGlobalParam.FishShotClassType.FISH_SHOT_NORMAL:     //普通子弹
                        fishShot = new BY_FishShotBase();
                        break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_OCT_FROZE_SHOT:      //冰冻子弹
                        fishShot = new BY_OctIceShot();
                        break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_PUFF_GROUP_ATTACK:       //毒泡泡子弹
                        fishShot = new BY_PufferPosionShot();
                        break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_SEAHORSE_CON_ATTCK:
                        fishShot = new BY_SeahorseConShot();
                        break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_OCT_BIG_GUN:

                        break;
                }
            }
            else
            {
                fishShot = m_dicIdleFishShots[shotType][0];
                m_dicIdleFishShots[shotType].RemoveAt(0);
            }
            if (fishShot == null)
            {
                return;
            }
            fishShot.SetShotInfo(fishShotGeneral, m_fishShotContain);
            m_fishShots.Add(fishShot);
        }
    }
}
