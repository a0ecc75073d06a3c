/*
 * Shows the fish's "eff_special" child during every animation except SWIM2 or none, checking each
 * frame. Until Init supplies the fish and finds the child, Update returns immediately.
 */
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_FishDianManHideAnim : MonoBehaviour
    {
        const string TAG = "BY_FishDianManHideAnim ";

        Teach_FishBase fishBase;
        GameObject eff_special;
        public void Init(Teach_FishBase fishBase)
        {
            this.fishBase = fishBase;
            eff_special = this.transform.FindChild("eff_special").gameObject;
        }

        void Update()
        {
            if(eff_special == null)
            {
                return;
            }

            string curAnimName = Teach_FishContain.m_animManage.GetCurAnimName(fishBase);//播放到了鱼动画名
            // An empty name or SWIM2 hides the effect; any other clip name shows it.
            if (string.IsNullOrEmpty(curAnimName) || curAnimName.Equals(Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM2]))
            {//空 不展示特效 也没必要运算
                eff_special.SetActive(false);
            }
            else
            {//其他动画均展示     
                eff_special.SetActive(true);
            }
        }
    }
}
