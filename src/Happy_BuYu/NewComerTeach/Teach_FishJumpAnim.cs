/*
 * Adds a looping vertical bob and an occasional hit shake to a bomb fish. Init attaches a legacy
 * Animation holding the BombBeHitAnim clip and a TweenPosition on the child named after the fish
 * type, creating each one only when absent. Each frame, Update stops the bob while the
 * "eff_fish_bingdong" child is active or the fish is not playing SWIM1. While swimming in hit
 * status, it starts the shake at random.
 */
using UnityEngine;
/// <summary>
/// 炸弹鱼跳动与受击动画
/// </summary>
/// 
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_FishJumpAnim : MonoBehaviour
    {
        const string TAG = "Teach_FishJumpAnim ";

        Animation anim_beHit;
        AnimationState animState_beHit;

        Teach_FishBase fishBase;
        Transform tm_child;
        TweenPosition tweenPos;

        GameObject eff_fish_bingdong;

        public void Init(Teach_FishBase fishBase)
        {
            this.fishBase = fishBase;

            anim_beHit = this.gameObject.GetComponent<Animation>();
            if (anim_beHit == null)
            {
                anim_beHit = this.gameObject.AddComponent<Animation>();
                AnimationClip ac = Instantiate(PokerCommon.Util.AssetUtil.GetAsset("Game/effect/fish/prefab/BombBeHitAnim")) as AnimationClip;
                anim_beHit.AddClip(ac, "BombBeHitAnim");
                // Disabled until Update decides to play the shake.
                anim_beHit.enabled = false;

                animState_beHit = anim_beHit["BombBeHitAnim"];
            }

            // The child's name is the fish type as text, for example "29".
            tm_child = this.transform.FindChild(fishBase.m_iFishType + "");

            tweenPos = tm_child.GetComponent<TweenPosition>();
            if (tweenPos == null)
            {
                tweenPos = tm_child.gameObject.AddComponent<TweenPosition>();
                // This template copy exists only so its animation curve can be borrowed; it is
                // destroyed a few lines later.
                GameObject go = Instantiate(PokerCommon.Util.AssetUtil.GetAsset("ToolsPrefab/UI_Tools01")) as GameObject;
                TweenPosition dp = go.GetComponent<TweenPosition>();
                tweenPos.from = Vector3.zero;
                Vector3 to = Vector3.zero;
                // Bobs from zero to 0.6 up over 2 seconds, repeating in Loop style.
                to.y = 0.6f;
                tweenPos.to = to;
                tweenPos.duration = 2.0f;
                tweenPos.animationCurve = dp.animationCurve;
                tweenPos.style = UITweener.Style.Loop;
                tweenPos.enabled = true;
                Destroy(go);
            }

            eff_fish_bingdong = this.transform.FindChild("eff_fish_bingdong").gameObject;
        }

        void Update()
        {
            if (tweenPos == null)
            {
                return;
            }

            // While the frozen effect is shown, the bob is turned off and nothing else runs.
            if (eff_fish_bingdong.activeSelf)
            {
                tweenPos.enabled = false;
                return;
            }

            if (Teach_FishContain.m_animManage.GetCurAnimName(fishBase).Equals(Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM1]))
            {
                tweenPos.enabled = true;
                if (fishBase.m_fishStatus == Teach_FishBase.FishStatus.HIT_FISH_STATUS && !anim_beHit.isPlaying)
                {
                    // Range(0, 100) gives 0 to 99, and "<= 5" accepts 6 of them, so the chance is
                    // 6% per frame while hit and not already shaking.
                    int iRate = Random.Range(0, 100);
                    if (iRate <= 5)
                    {
                        anim_beHit.enabled = true;
                        // Rewinds the clip so each shake starts from its first frame.
                        animState_beHit.time = 0;
                        anim_beHit.Play("BombBeHitAnim");
                    }
                }
            }
            else
            {
                tweenPos.enabled = false;
            }
        }
    }
}
