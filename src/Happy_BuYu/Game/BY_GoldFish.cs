/*
 * Gives a fish a glowing child effect named "eff". The effect is turned on during setup and turned
 * off when the fish dies or leaves the board.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_GoldFish : BY_FishBase
    {
        private const string TAG = "BY_GoldFish ";

        private GameObject m_effect;

        public BY_GoldFish()
            :base()
        {
           
        }

        /// <summary>
        /// Runs the base setup first, so m_pFishBodyInfo is the fresh body when "eff" is looked up.
        /// </summary>
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

			Transform t = m_pFishBodyInfo.transform.FindChild("eff");
			if(t != null)
			{
				m_effect = t.gameObject;
				m_effect.SetActive(true);
			}
			else
            if(CPrint.isPrint)
                Debug.LogError(TAG + "鱼" + fishGeneralInfo.iFishType + "缺少eff节点");

            return true;
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {

            base.HandleDead(bMan, iExtraMoney);
            // m_effect stays null when the body had no "eff" child, so both hide calls check for
            // null.
            if (m_effect != null)
                m_effect.SetActive(false);
        }

        protected override void FishOutBoardUpdate()
        {
            base.FishOutBoardUpdate();
            
            if (m_effect != null)
                m_effect.SetActive(false);
        }
    }
}
