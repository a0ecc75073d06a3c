/*
 * Makes a helmet fish with a defense state. Setup records, once per process, whether this user has
 * met the helmet before, keyed by user ID in PlayerPrefs. Entering defense plays a guard
 * animation, and leaving it returns the fish to swimming.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
namespace Happy_BuYu.Game
{
    public class BY_Helmet : BY_FishBase
    {
        private const string KEY_NEW_SPEAK = "HelmetNewSpeak";

        private GameObject m_effect;
        private GameObject m_hudunEffect;
        public BY_Helmet()
            : base()
        {
        }
        /// <summary>
        /// Static, so the PlayerPrefs lookup runs only once per process. 1 means the key already
        /// existed; 0 means this run created it.
        /// </summary>
        private static int m_newPlayerSpeak = -1;
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            if (m_newPlayerSpeak == -1)
            {
                if (PlayerPrefs.HasKey(KEY_NEW_SPEAK+BY_GlobalData.m_iUserId))
                {
                    m_newPlayerSpeak = 1;
                }
                else
                {
                    m_newPlayerSpeak = 0;
                    // The key is written at once, so the next session reads 1 for this user.
                    PlayerPrefs.SetInt(KEY_NEW_SPEAK+BY_GlobalData.m_iUserId, 1);
                    PlayerPrefs.Save();
                }
            }

            return true;
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            base.HandleDead(bMan, iExtraMoney);
        }

        protected override void HandleAddDefenseStatus()
        {
            // The guard animation plays only if the switch to protection status is accepted.
            if (false == ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS))
                return;

            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[3]);
        }

        protected override void HandleRemoveDefenseStatus()
        {
            showSwimAnimation();
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
        }

        protected override void FishOutBoardUpdate()
        {
            

            base.FishOutBoardUpdate();
        }
       
        public override void Destory(bool isHide)
        {
            base.Destory(isHide);
        }
    }
}
