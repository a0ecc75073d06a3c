/*
 * Adds catch feedback and per-round tracking on top of the base hook. Init loads a rating popup
 * and three textures, and it must run first because every later callback uses the popup. GraspFish
 * may apply a hand-slow or quick-back prop, rolls debris drops up to the level's cap, and shows
 * the popup with a texture chosen by the fish's y position. GolliderIng stores the caught fish
 * type, and Delay02 later passes it to PlayPao along with forcePlay, which HookBackShip may have
 * set. Reset clears the per-round fields and hides the popup.
 */
using UnityEngine;
using System;
using PokerCommon.Util;

namespace Happy_BuYu
{
    namespace Miner
    {
        public class BY_GunsightBase : BY_HookBase
        {
            private const string TAG = "BY_GunsightBase ";
            /// <summary>
            /// Popup instance that GraspFish shows and that Delay03 and Reset hide.
            /// </summary>
            private GameObject effect_Great;
            private UITexture texture_effect;
            private Texture texture_Good;
            private Texture texture_Great;
            private Texture texture_Amazing;
            /// <summary>
            /// Running debris total for the round, checked against the level's
            /// fishCardCountUpperLimit and zeroed only by Reset.
            /// </summary>
            private int fishDebrisAmount = 0; // 每局数

            /// <summary>
            /// A negative value means nothing is pending; Delay02 acts only when the value is zero
            /// or more.
            /// </summary>
            private int fishType; // 美鱼的类型 目标鱼

            /// <summary>
            /// Set by HookBackShip when caught goods give a random award, passed to PlayPao, then
            /// cleared.
            /// </summary>
            private bool forcePlay;

            /// <summary>
            /// 初始化
            /// </summary>
            public override void Init(bool isSelf,byte posIndex)
            {
                base.Init(isSelf,posIndex);
                effect_Great = AssetUtil.GetAsset(AssetBundleType.COMON, "GoldenMiner/eff_UI/UI_Good", true) as GameObject;
                effect_Great.transform.parent = UI_MinerBase.GetInstance().transform;
                // Setting transform.parent keeps the world transform, so the local scale is reset
                // to one under the UI root.
                effect_Great.transform.localScale = Vector3.one;
                effect_Great.SetActive(false);
                // GraspFish swaps this widget's texture to show the rating.
                texture_effect = effect_Great.transform.FindChild("Good/Good").GetComponent<UITexture>();
                texture_Good = AssetUtil.GetAsset(AssetBundleType.COMON, "Common/texture/good", true) as Texture;
                texture_Great =AssetUtil.GetAsset(AssetBundleType.COMON, "Common/texture/great", true) as Texture;
                texture_Amazing = AssetUtil.GetAsset(AssetBundleType.COMON, "Common/texture/amazing", true) as Texture;
            }

            /// <summary>
            /// 延期2秒
            /// </summary>
            protected override void Delay02()
            {
                base.Delay02();
                // Consumes the pending type once and then clears it, so the next delay does not
                // replay it.
                if (fishType >= 0)
                {
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).PlayPao(fishType, forcePlay);
                    fishType = -1;
                    forcePlay = false;
                }
            }

            protected override void Delay03()
            {
                base.Delay03();
                effect_Great.SetActive(false);
            }

            // 钩子返回船头 1.减少 2.如果抓到东西要进行相应的处理
            protected override void HookBackShip()
            {
                (UI_MinerBase.GetInstance() as UI_GoldenMiner).ReduceStep();
                // Both step counts drop on every return, whether or not anything was caught.
                UI_OperationProp.ReducePropStep();
                if (grab_fishBase != null)
                {
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).CatchFishUpdateTargetFishShow(grab_fishBase.m_iFishType);
                    if (grab_fishBase.fishBreed != BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
                    {
                        //抓到的是物品
                        BY_MinerObstacleFish mof = grab_fishBase as BY_MinerObstacleFish;
                        BY_MinerPropGoods MinerPropGoods = mof.propGoods;
                        // Only goods whose goldHandPierce is 2 roll an award; its result goes to
                        // v3_FlayIcon.
                        if (MinerPropGoods != null && MinerPropGoods.goldHandPierce == 2)
                        {
                            (UI_MinerBase.GetInstance() as UI_GoldenMiner).v3_FlayIcon = MinerPropGoods.RandomAward(this);
                            forcePlay = true;
                        }
                    }
                }
                else
                {
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).CheckFinishProgress(0);
                }
                base.HookBackShip();
            }

            // 钩子抓住鱼 1.使用减速道具 2.碎片掉落 3.根据不同的分数绘制出不同的效果
            protected override void GraspFish(Vector3 fish2D)
            {
                base.GraspFish(fish2D);
                // The hand-slow prop wins, and quick-back is checked only when no hand-slow prop
                // is in use; either passes the first effect value to HandSlowSpeed.
                BY_MinerPropGoods propGoods = UI_OperationProp.PropIsUsing(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_HANDSLOW);
                if (propGoods == null)
                {
                    propGoods = UI_OperationProp.PropIsUsing(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_QUICKBACK);
                }
                if (propGoods != null && propGoods.m_GoodsEffect != null)
                {
                    HandSlowSpeed(propGoods.m_GoodsEffect[0][0]);
                }
                // Only common fish drop debris or show the rating popup.
                if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
                {
                    //碎片掉落
                    if (grab_fishBase.fishDebrisOdds > 0 && UI_MinerModeSelect.self.levelManage.curLevel.fishCardCountUpperLimit > fishDebrisAmount)
                    {
                        // The integer Range excludes its upper bound, so the roll is 0–9999 and
                        // fishDebrisOdds reads as a chance out of 10000; for example, 2500 gives
                        // 25%.
                        int debrisOdds = UnityEngine.Random.Range(0, 10000);
                        if (debrisOdds < grab_fishBase.fishDebrisOdds)
                        {
                            //碎片掉落
                            int amount = UnityEngine.Random.Range(grab_fishBase.fishDebrisAmount[0], grab_fishBase.fishDebrisAmount[1]);
                            // A drop that would pass the cap is skipped, not trimmed: with a cap
                            // of 10, 8 already dropped and a roll of 3, nothing drops.
                            if ((amount + fishDebrisAmount) <= UI_MinerModeSelect.self.levelManage.curLevel.fishCardCountUpperLimit)
                            {
                                (UI_MinerBase.GetInstance() as UI_GoldenMiner).PlayFishDebris(fish2D, amount);
                                fishDebrisAmount += amount;
                                UI_RightActiveProp.self.VirtualAward(grab_fishBase.fishDebrisNum, amount, null);
                            }
                        }
                    }

                    //鱼本身的特效类型
                    float score = fish2D.y;
                    if (score >= BY_GoldenMinerData.ScoreLevel[0])
                    {
                        texture_effect.mainTexture = texture_Good;
                    }
                    else if (score < BY_GoldenMinerData.ScoreLevel[0] && score >= BY_GoldenMinerData.ScoreLevel[1])
                    {
                        texture_effect.mainTexture = texture_Great;
                    }
                    else
                    {
                        texture_effect.mainTexture = texture_Amazing;
                    }
                    // The three textures may differ in size, so the widget is resized to the new
                    // one.
                    texture_effect.MakePixelPerfect();
                    // The popup sits 120 units to one side, chosen by the sign of rotateAngle, and
                    // 30 units up.
                    if (rotateAngle > 0)
                    {
                        effect_Great.transform.localPosition = Sdk.Tools.GetVector3(fish2D.x - 120, fish2D.y + 30, 0);
                    }
                    else
                    {
                        effect_Great.transform.localPosition = Sdk.Tools.GetVector3(fish2D.x + 120, fish2D.y + 30, 0);
                    }
                    effect_Great.SetActive(true);
                }
            }

            public void SetAwardType(int awardType)
            {
                // Lets another caller queue a type for Delay02 without a catch.
                this.fishType = awardType;
            }

            // 钩子完成一个抓捕过程 1.根据不同的属性处理不同的回调 2.炸弹行动 3.恢复基类
            protected override void GolliderIng()
            {
                if (grab_fishBase != null)
                {
                    // Caught handling runs before the type is read.
                    grab_fishBase.HandleCaughtStatus();
                    fishType = grab_fishBase.m_iFishType;
                    if (grab_fishBase.fishBreed != BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
                    {
                        //抓到的是物品
                        BY_MinerObstacleFish mof = grab_fishBase as BY_MinerObstacleFish;
                        BY_MinerPropGoods MinerPropGoods = mof.propGoods;
                        // With UseGoldHand, only treasure-box goods keep their pending type; other
                        // items are cleared so Delay02 skips them.
                        if (UseGoldHand)
                        {
                            if (MinerPropGoods == null || MinerPropGoods.effectType != BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX)
                            {
                                fishType = -1;
                            }
                        }
                    }
                    //炸弹类物品爆炸点钩子范围运动
                    if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish)
                    {
                        // Catching an obstacle-breed fish resets fish paths through the fish
                        // manager.
                        BY_MinerGame.GetInstance().fishManage.ResetFishLocus(0);
                    }
                }
                base.GolliderIng();
            }

            public override void Reset()
            {
                base.Reset();
                //循环动态数据
                fishType = -1;
                forcePlay = false;
                fishDebrisAmount = 0; // 每局数
                effect_Great.SetActive(false);
            }
        }
    }
}
