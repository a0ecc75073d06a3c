/*
 * Shows the fish's "eff" child once its info is set, and hides it again when the fish dies or
 * leaves the board. A missing child is logged only when CPrint.isPrint is on.
 */
using UnityEngine;
using Happy_BuYu.Game;
using PokerCommon.Util;
namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 金蛋掉落的类 原来的运行逻辑开启但是取消掉原来的掉落节奏
    /// </summary>
    public class Teach_GoldFish : Teach_FishBase
    {
        const string TAG = "Teach_GoldFish ";

        GameObject m_effect;
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            // The base result is ignored; this override always returns true.
            base.SetFishInfo(fishGeneralInfo);
            Transform tfEffect = this.m_pFishBodyInfo.transform.FindChild("eff");
            if (tfEffect != null)
            {
                m_effect = tfEffect.gameObject;
                m_effect.SetActive(true);
            }
            else
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("Teach_GoldFish 鱼" + fishGeneralInfo.iFishType + "缺少eff节点");
                }

            }
            return true;
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            base.HandleDead(bMan, iExtraMoney);
            // m_effect stays null when the "eff" child was missing, hence the checks here and
            // below.
            if (m_effect != null)
            {
                m_effect.SetActive(false);
            }
        }
        protected override void FishOutBoardUpdate()
        {
            base.FishOutBoardUpdate();
            if (m_effect != null)
            {
                m_effect.SetActive(false);
            }
        }

    }
}
