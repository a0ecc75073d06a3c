/*
 * Tutorial helmet fish whose defence state plays its own animation: entering protection plays
 * action 3, and leaving it plays action 0 and sets normal status directly. SetFishInfo also
 * records, once per run for all helmets, whether this user has met it before.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_Helmet : Teach_FishBase
    {
        private const string KEY_NEW_SPEAK = "HelmetNewSpeak";

        private GameObject m_effect;
        private GameObject m_hudunEffect;

        /// <summary>
        /// Shared by every helmet. It is -1 until the first setup; it then becomes 0 if the
        /// per-user PlayerPrefs key was absent (the key is written at that moment) and 1 if the key
        /// already existed. It is not checked again in the same run, so a later user ID change does
        /// not alter it.
        /// </summary>
        private static int m_newPlayerSpeak = -1;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            if (m_newPlayerSpeak == -1)
            {
                if (PlayerPrefs.HasKey(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId))
                {
                    m_newPlayerSpeak = 1;
                }
                else
                {
                    m_newPlayerSpeak = 0;
                    PlayerPrefs.SetInt(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId, 1);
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
            if (!ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS))
            {
                return;
            }
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[3]);
        }

        protected override void HandleRemoveDefenseStatus()
        {
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]);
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
