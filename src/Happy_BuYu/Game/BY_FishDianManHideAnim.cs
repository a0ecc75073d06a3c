/*
 * Keeps the eff_special child of a fish visible only while the fish's current animation is neither
 * empty nor TopAnim, rechecked every frame; Init must run first to bind the fish and find that
 * child.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_FishDianManHideAnim : MonoBehaviour {
        private const string TAG = "BY_FishDianManHideAnim ";
        private BY_FishBase fishBase;

        private GameObject eff_special;
        public void Init(BY_FishBase fishBase)
        {
            this.fishBase = fishBase;

            eff_special = this.transform.FindChild("eff_special").gameObject;
        }

        void Update()
        {
            // Does nothing until Init has found the effect.
            if (eff_special == null)
            {
                return;
            }

            string name = BY_FishContain.m_animManage.GetCurAnimName(fishBase);
            if(string.IsNullOrEmpty(name) || name.Equals(BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.TopAnim]))
            {
                eff_special.SetActive(false);
            }
            else
            {
                eff_special.SetActive(true);
            }
        }
    }
}
