/*
 * Drives the in-room grand-prix panel: a vertical bar showing the local player's points toward the
 * current target and the diamond reward for reaching it. Awake picks the first target, which is
 * either the first-challenge requirement or a phase from GrandPrixData.phaseIntegralArr chosen by
 * NextPhaseValue. SetProgressValue grows the bar on each points update, and when the target is
 * reached it calls NextPhaseValue to move on. A static self reference exposes the panel through
 * GetInstance once Awake has run. A one-second repeating timer counts down the task time.
 */
using DG.Tweening;
using Happy_BuYu.Data;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.GrandPrix
{
    public class UI_GrandPrixMain : BY_BasePanel
    {
        private static string TAG = "UI_GrandPrixMain ";
        /// <summary>
        /// Assigned in Awake, so GetInstance returns null before then; the instance that wakes last
        /// wins.
        /// </summary>
        protected static UI_GrandPrixMain self;
        public UILabel lab_awardIntegral;   // 目前奖励积分
        public UILabel lab_Task01;          //  第一种击杀海蛟X次
        public UILabel lab_Task02;          //  第二种击杀霸王蛇X次
        public UILabel lab_Task03;          //  第三种击杀布偶猫X次
        public UILabel lab_rank;            // 奖励钻石数
        public UILabel lab_needIntegral;    // 需要积分数
        public UILabel lab_surTime;         // 剩余时间
        public UISprite spr_Task01;
        public UISprite spr_Task02;
        public UISprite spr_Task03;

        public UISprite spr_progressBar;
        public UISprite spr_progressTarget;
        public UISprite Spr_Task;            // 任务 - Sprite
        public UISprite Spr_Target;          // 目标 - Sprite
        public TweenPosition tw_Pos;         // 红色箭头TweenPosition
        /// <summary>
        /// Position of the current target in phaseIntegralArr. A value of -1 means no phase is
        /// left, which keeps progress at 0.
        /// </summary>
        private int index;
        /// <summary>
        /// UpdateTime takes 1000 off this on each one-second tick, so 20000 lasts 20 ticks.
        /// </summary>
        private long surplusTime = 20000;//任务持续时间

        public UI_GrandPrixMain()
        {

        }

        public static UI_GrandPrixMain GetInstance()
        {
            return self;
        }

        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();

            tw_Pos = Spr_Task.GetComponent<TweenPosition>();

            // Without firstGiveDiamond, the target is the first challenge: first_NeedIntegral
            // points for first_diamondAward diamonds, shown with goods icon 1.
            if (GrandPrixData.firstGiveDiamond)
            {
                NextPhaseValue();
            }
            else
            {
                Spr_Target.gameObject.SetActive(true);
                GameTools.SetGoodsIconUISprite(spr_progressTarget, 1);
                lab_needIntegral.text = GrandPrixData.first_NeedIntegral.ToString();
                lab_rank.text = GrandPrixData.first_diamondAward.ToString();
            }
        }

        public override void Start()
        {
            base.Start();
            // The panel is hidden right after base setup, so it starts invisible.
            gameObject.SetActive(false);
        }

        public override void ShowUI(object objEx = null)
        {
            base.ShowUI(objEx);
        }

        protected override void OnClick(GameObject go)
        {
            Debug.Log("UI_GrandPrixMain OnClick() go = " + go.name);
        }

        // 公共展示页面积分进度条表现
        public void SetProgressValue(int Integral, int iDisplayPos)
        {
            // Updates are ignored outside a grand-prix room, and also for any seat other than the
            // local player's display position.
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsGrandPrixRoom)
            {
                return;
            }
            if ((GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos != iDisplayPos)
            {
                return;
            }
            float progress = 0;
            // Progress is measured against the current phase threshold, or against
            // first_NeedIntegral before the first diamond.
            if (GrandPrixData.firstGiveDiamond)
            {
                if (index >= 0)
                {
                    progress = (float)Integral / GrandPrixData.phaseIntegralArr[index];
                }
            }
            else
            {
                progress = (float)Integral / GrandPrixData.first_NeedIntegral;
            }
            if (progress >= 1f)
            {
                progress = 1;
            }
            // The bar grows from a 70-pixel base by up to 195, and the marker moves down by the
            // same amount. For example, 300 of 600 gives 0.5, so height is (int)97.5 = 97, the bar
            // is 167 and the marker y is -182.
            int height = (int)(195 * progress);
            spr_progressBar.height = 70 + height;
            spr_progressTarget.transform.localPosition = Tools.GetVector3(0, -85 - height, 0);

            // Reaching the target advances the phase. Before firstGiveDiamond, NextPhaseValue does
            // nothing, so the bar stays full.
            if (progress == 1)
            {
                NextPhaseValue(Integral);
            }
        }

        /**
         *  设置下一阶段的值积分
         */
        public void NextPhaseValue(int integral = 0)
        {
            // Scans from the last threshold toward the first and keeps the first one above
            // integral. With [1000, 500, 100] and integral 300, index 2 fails and index 1 is
            // chosen, so the target is 500 and the reward comes from award group 1. The bar and
            // marker are reset to the zero-progress layout that SetProgressValue uses. If no
            // threshold exceeds integral, or there is no array, the target is hidden.
            if (GrandPrixData.firstGiveDiamond)
            {
                if (GrandPrixData.phaseIntegralArr != null)
                {
                    index = -1;
                    for (int i = GrandPrixData.phaseIntegralArr.Length - 1; i >= 0; i--)
                    {
                        if (integral < GrandPrixData.phaseIntegralArr[i])
                        {
                            index = i;
                            break;
                        }
                    }
                    if (index >= 0)
                    {
                        PicLib.SetUISpriteByNum(spr_progressTarget, "by_bigmatch_4st_1", false, 86, 76);
                        spr_progressBar.height = 70;
                        spr_progressTarget.transform.localPosition = Tools.GetVector3(0, -85, 0);
                        lab_needIntegral.text = GrandPrixData.phaseIntegralArr[index].ToString();
                        lab_rank.text = GrandPrixData.GetRankByIndex(index).ToString();
                        Spr_Target.gameObject.SetActive(true);
                    }
                    else
                    {
                        Spr_Target.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Spr_Target.gameObject.SetActive(false);
                }
            }
        }

        /**
         *  任务信息数据
         */
        private void InitTask()
        {
            // The task labels are reset to their starting look before the countdown restarts.
            lab_Task01.text = "0/2";

            Color color = new Color(134, 253, 255);
            lab_Task01.color = color;
            lab_Task02.color = color;
            lab_Task03.color = color;

            PicLib.SetUISpriteByName(spr_Task01, string.Empty);
            PicLib.SetUISpriteByName(spr_Task02, string.Empty);
            PicLib.SetUISpriteByName(spr_Task03, string.Empty);

            // CancelInvoke comes first so only one repeating UpdateTime runs; the new one fires
            // immediately and then every second.
            CancelInvoke("UpdateTime");
            InvokeRepeating("UpdateTime", 0f, 1f);
        }

        private void UpdateTime()
        {
            // Time is taken off before display, so from 20000 the first label shows 19000. On the
            // 20th tick, about 19 seconds in, the timer stops and the arrow tween plays backwards
            // instead of showing 0.
            surplusTime -= 1000;
            if (surplusTime <= 0)
            {
                CancelInvoke("UpdateTime");
                tw_Pos.PlayReverse();
                return;
            }
            lab_surTime.text = Tools.getTimeStr6(surplusTime);
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
        }
    }
}
