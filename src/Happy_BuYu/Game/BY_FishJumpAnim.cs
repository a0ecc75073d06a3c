/*
 * Adds a looping vertical bob and an occasional hit shake to a fish. Init binds the fish, prepares
 * the BombBeHitAnim clip on this object's Animation, and gives the child named by the fish type a
 * TweenPosition. Update runs the bob only while the fish plays BaseAnim and eff_fish_bingdong is
 * hidden, and during hit status may start the hit clip.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_FishJumpAnim : MonoBehaviour {
        private const string TAG = "BY_FishJumpAnim ";
        private Animation anim_beHit;
        private AnimationState animState_beHit;
        private BY_FishBase fishBase;

        private Transform tm_child;
        private TweenPosition tweenPos;

        private GameObject eff_fish_bingdong;

        public void Init(BY_FishBase fishBase)
        {
            this.fishBase = fishBase;

            anim_beHit = this.gameObject.GetComponent<Animation>();
            // The hit clip is loaded and registered only when the Animation does not have it yet.
            if (anim_beHit == null)
            {
                anim_beHit = this.gameObject.AddComponent<Animation>();
            }
            if (anim_beHit["BombBeHitAnim"] == null)
            {
                AnimationClip clip = GameObject.Instantiate(AssetUtil.GetAsset((int)GameGlobal.GameId.BUYU_GAME, "Game/effect/fish/prefab/BombBeHitAnim", true)) as AnimationClip;
                anim_beHit.AddClip(clip, "BombBeHitAnim");
                // Left disabled so the clip does not run until Update enables it.
                anim_beHit.enabled = false;
            }
            animState_beHit = anim_beHit["BombBeHitAnim"];
                

            tm_child = this.transform.FindChild(fishBase.m_iFishType.ToString());
            tweenPos = tm_child.GetComponent<TweenPosition>();
            // An existing tween is used as is; a new one moves from the origin to y 0.6 over 2
            // seconds and repeats, borrowing the curve of the UI_Tools01 template, which is
            // destroyed once copied.
            if (tweenPos == null)
            {
                tweenPos = tm_child.gameObject.AddComponent<TweenPosition>();
                GameObject go = GameObject.Instantiate(AssetUtil.GetAsset((int)GameGlobal.GameId.BUYU_GAME,"ToolsPrefab/UI_Tools01",true)) as GameObject;
                TweenPosition tp = go.GetComponent<TweenPosition>();
                tweenPos.from = Vector3.zero;
                Vector3 to = Vector3.zero;
                to.y = 0.6f;
                tweenPos.to = to;
                tweenPos.duration = 2;
                tweenPos.animationCurve = tp.animationCurve;
                tweenPos.style = UITweener.Style.Loop;
                tweenPos.enabled = true;

                GameObject.Destroy(go);
            }

            eff_fish_bingdong = this.transform.FindChild("eff_fish_bingdong").gameObject;
        }

        void Update()
        {
            if (tweenPos == null)
            {
                return;
            }

            // An active eff_fish_bingdong takes priority and stops the bob.
            if (eff_fish_bingdong.activeSelf)
            {
                tweenPos.enabled = false;
            }
            else if (BY_FishContain.m_animManage.GetCurAnimName(fishBase).Equals(BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.BaseAnim]))
            {
                tweenPos.enabled = true;

                if(fishBase.m_fishStatus == BY_FishBase.FishStatus.HIT_FISH_STATUS && !anim_beHit.isPlaying)
                {
                    // Random.Range with ints excludes 100, so r is 0 to 99 and r <= 5 matches 6 of
                    // 100 values: about a 6% chance per frame while the hit clip is idle.
                    int r = Random.Range(0,100);
                    if(r <= 5)
                    {
                        anim_beHit.enabled = true;
                        // Rewinds so the clip starts from its first frame each time.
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
