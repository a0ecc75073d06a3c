/*
 * Makes a hermit crab that fades in and out instead of popping. It gets its own copy of the
 * material so it can change alpha, is held at a fixed height and facing while swimming, and shows
 * a shield effect during defense. Child nodes "eff", "eff_chuxian", "hudun" and the type-named
 * node with "78_yinying" must exist, because their lookups are not null-checked.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
namespace Happy_BuYu.Game
{
    public class BY_HermitCrab : BY_FishBase
    {
        private const string KEY_NEW_SPEAK = "HermitCrabNewSpeak";

        private GameObject m_effect;
        private GameObject m_yiying;
        private GameObject m_appearEffect;
        private GameObject m_defenseEffect;
        public BY_HermitCrab()
            : base()
        {
        }
        /// <summary>
        /// Static first-time flag, as in the helmet: 1 if this user's key already existed, 0 if
        /// this run created it.
        /// </summary>
        private static int m_newPlayerSpeak = -1;
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
            m_effect.SetActive(true);

            m_yiying = m_pFishBodyInfo.transform.FindChild(m_iFishType + "").FindChild("78_yinying").gameObject;

            // Unity names instantiated objects with "(Clone)", so only a shared material is
            // copied. Alpha changes then affect this crab alone, and m_orginMaterial follows the
            // copy.
            if (!m_fishRender.material.name.Contains("Clone"))
            {
          		m_fishRender.material = UnityEngine.Object.Instantiate(m_fishRender.material);
                m_orginMaterial = m_fishRender.material;
            }
			m_fishRender.material.color = new Color(1f, 1f, 1f, 0f);

            m_appearEffect = m_pFishBodyInfo.transform.FindChild("eff_chuxian").gameObject;
            // Turning the appear effect off and then on makes it restart for a reused body.
            m_appearEffect.SetActive(false);
            m_appearEffect.SetActive(true);

            m_yiying.SetActive(true);

            m_defenseEffect = m_pFishBodyInfo.transform.FindChild("hudun").gameObject;
            m_defenseEffect.SetActive(false);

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

        /// <summary>
        /// Each swim update pins y to -101 and the facing to 270 degrees around Y, and raises alpha
        /// by 0.1 until it reaches 1: about 10 updates from the starting 0.
        /// </summary>
        protected override void NormalUpdate()
        {
            base.NormalUpdate();

            Vector3 fishpos = m_pFishBodyInfo.transform.localPosition;
            m_pFishBodyInfo.transform.localPosition = new Vector3(fishpos.x, -101, fishpos.z);
            m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

            Color oldColor = m_fishRender.material.color;
            if (m_fishRender.material.color.a < 1f)
                m_fishRender.material.color = new Color(oldColor.r, oldColor.g, oldColor.b, oldColor.a + 0.1f);
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {

            base.HandleDead(bMan, iExtraMoney);

            // Moves the dead crab 0.7 along local -z.
            m_pFishBodyInfo.transform.localPosition -= new Vector3(0f, 0f, 0.7f);
            m_effect.SetActive(false);
            m_appearEffect.SetActive(false);
        }

        public override void DeadUpdate()
        {
            base.DeadUpdate();
            // Scale is forced back to 1 after each base death step while the body still exists.
            if(m_pFishBodyInfo!=null)
            {
                m_pFishBodyInfo.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        protected override void HandleAddDefenseStatus()
        {
            if (false == ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS))
                return;

            m_defenseEffect.SetActive(true);
            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[3]);
        }

        protected override void HandleRemoveDefenseStatus()
        {
            m_defenseEffect.SetActive(false);
            showSwimAnimation();
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
        }

        /// <summary>
        /// Fades out by 0.1 alpha per update and hands over to the base only once alpha reaches 0,
        /// so leaving the board takes several calls.
        /// </summary>
        protected override void FishOutBoardUpdate()
        {
            m_effect.SetActive(false);
            m_appearEffect.SetActive(false);

            if (m_yiying != null)
                m_yiying.SetActive(false);

            Color c = m_fishRender.material.color;
            m_fishRender.material.color = new Color(c.r, c.g, c.b, c.a - 0.1f);
            if (m_fishRender.material.color.a <= 0)
                base.FishOutBoardUpdate();
        }
    }
}
