/*
 * A fish type that plays animation 16 from the shared animation names and a call sound when set
 * up. Its appear effect instantiates a prefab, matches it to the body's layer, and leaves it at a
 * fixed offset from the body's position with a 3-second life.
 */
using System;
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_ViolentPufferKing : BY_FishBase
    {
        /// <summary>
        /// Static and only ever set to true, so it is shared by all instances.
        /// </summary>
        private static bool m_bInitAppearOne = false;
        private GameObject m_fuhuo;
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }

            m_fuhuo = null;
            if (!m_bInitAppearOne)
            {
                m_bInitAppearOne = true;
            }

            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[16]);

            MusicManage.PlayMusicByNum("by_fishcall", -1);

            return true;
        }

        protected override void DisplayAppearEffect()
        {
            // The prefab is first parented to the body to take its position. It is then put on the
            // body's layer along with its direct children, re-parented to the body's parent and
            // shifted 4 down and 2 back, so it stays put instead of following the fish.
            m_fuhuo = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0, "Game/effect/fish/prefab/24_fuhuo", true)) as GameObject;
            m_fuhuo.transform.parent = m_pFishBodyInfo.transform;
            m_fuhuo.SetActive(true);
            m_fuhuo.transform.localPosition = Vector3.zero;
            m_fuhuo.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // The AutoDestroy component is given a 3-second life.
            AutoDestroy autoDestroy = m_fuhuo.AddComponent<AutoDestroy>();
            autoDestroy.fLife = 3.0f;

            for (int i = 0; i < m_fuhuo.transform.childCount; i++)
            {
                m_fuhuo.transform.GetChild(i).gameObject.layer = m_pFishBodyInfo.layer;
            }
            m_fuhuo.layer = m_pFishBodyInfo.layer;
            m_fuhuo.transform.parent = m_pFishBodyInfo.transform.parent;
            m_fuhuo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            m_fuhuo.transform.localPosition += new Vector3(0, -4, -2);
        }
    }
}
