/*
 * Runs one player's claw in the two-player miner mode on top of BY_HookBase. It applies, times and
 * clears the slow-down and ink-spot effects, and shows random head statements on the shared
 * UI_MinerDouble screen after a grab or a return. For robot players it either fires on a fixed
 * six-second timer or picks a target by predicting fish movement. Effects arrive through
 * AddMinerGunState and leave through RemoveMinerGunState or their own Invoke timers. propSpeedSlow
 * is the shared state that HookBackShip, GraspFish and RobotLaunchHook read to reapply the slow
 * factor or to loosen the robot's aim. ComputeCollisionPoint fills lisCollisionPoint, which
 * RobotLaunchHook then reads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Miner
{
    public class BY_GunsightDouble : BY_HookBase
    {
        private const string TAG = "BY_GunsightDouble ";

        /// <summary>
        /// Non-null while a slow effect is active; SpeedSlowEnd sets it back to null, and the other
        /// methods test it to decide whether to apply the slow factor.
        /// </summary>
        private BY_MinerPropGoods propSpeedSlow;//减速道具
        private BY_MinerPropGoods propInkBall;//墨汁道具

        /// <summary>
        /// Created in Init, so it is null until Init runs; UserProp checks for that.
        /// </summary>
        public UI_BuffProp buffProp;

        public BY_GunsightDouble()
        {

        }
        /// <summary>
        /// Adds the buff display at runtime and gives it a back-reference to this claw, after the
        /// base setup has run.
        /// </summary>
        public override void Init(bool isSelf, byte posIndex)
        {
            base.Init(isSelf, posIndex);
            buffProp = this.gameObject.AddComponent<UI_BuffProp>();
            buffProp.gunsightDouble = this;
        }

        /// <summary>
        /// Fires the claw at its current angle whenever it is free to move; if the claw is busy,
        /// the tick is skipped.
        /// </summary>
        private void WeakRobot()
        {
            if (isCanDrag)
            {
                OtherLaunchHook(rotateAngle, false);
            }
        }
        /// <summary>
        /// Only robots with ability 0 get this timer: the first shot comes after 6 s and then one
        /// every 6 s. Robots with any other ability use ComputeCollisionPoint and RobotLaunchHook
        /// instead.
        /// </summary>
        public override void SetRobot(bool isRobot, byte abilityType)
        {
            base.SetRobot(isRobot, abilityType);
            if (robot && ability == 0)
            {
                InvokeRepeating("WeakRobot", 6, 6f);
            } 
        }

        /// <summary>
        /// After the base return, puts the slow factor back onto dragSpeed if a slow effect is
        /// still active. Then, for the local player's claw that holds something, it may show a
        /// type-1 statement chosen by score gap and game time. Entries 0 and 1 cover the lower
        /// score bracket and entries 2 and 3 the higher one; within each pair the two entries have
        /// different time windows.
        /// </summary>
        protected override void HookBackShip()
        { //在这里触发 状态播报
            base.HookBackShip();
            //   减速道具   速度减慢  
            if (propSpeedSlow != null && propSpeedSlow.m_GoodsEffect != null)
            {//触发减速状态  
                // The base speed is cut down to a whole number before the factor is applied, so
                // repeated returns always start from the same unslowed value.
                dragSpeed = (int)(BY_GoldenMinerData.dragSpeed);  //普通爪子的移动速度
                dragSpeed = dragSpeed * propSpeedSlow.m_GoodsEffect[0][0];
            }
            //状态播报
            if (isSelf && grab_fishBase != null)//自己  抓住鱼了  播报几率同时出现一栏目
            {
                // Range with ints excludes the upper bound, so this draws 1 to 99. With
                // statementOdds = 30, draws 31 to 99 end the method and about 30 in 99 go on to
                // show a statement.
                int randomOdds = UnityEngine.Random.Range(1, 100);
                if (randomOdds > BY_MinerDoubleData.statementOdds)//触发几率
                {
                    return;
                }

                List<MinerDoublePopUpStatementData> statementArrData = BY_MinerDoubleData.GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType.PopUpStatementType_1);
                // Index 0 is compared with player positions and index 1 with the score thresholds
                // stored in typeParam[1].
                int[] scoreRank = ((UI_MinerDouble)UI_MinerDouble.GetInstance()).GetPlayerScoreDifference();
                // Truncated to whole seconds so it can be compared with the integer time bounds in
                // typeParam[2] and typeParam[3].
                int ctlTime = (int)((UI_MinerDouble)UI_MinerDouble.GetInstance()).GetGameTime();
                // The loop runs at most two useful passes. Index 0 tests the low bracket, and if
                // that fails, the extra increment below plus the loop increment jump straight to
                // index 2. Entries whose typeParam is null are skipped without a break.
                for (byte i = 0; i < statementArrData.Count; i++) //状态播报1
                {
                    if (statementArrData[i].typeParam != null && scoreRank != null)
                    {
                        if (i == 0)
                        {
                            // Low bracket: the gap is at least entry 0's typeParam[1] and below
                            // entry 2's typeParam[1]. Example: with bounds 0 and 300000, a gap of
                            // 120000 matches. A gap of 450000 falls through to the jump to index
                            // 2.
                            if (scoreRank[1] >= statementArrData[i].typeParam[1] && scoreRank[1] < statementArrData[i + 2].typeParam[1])
                            {//小于 300000      低
                                // Range(0, 2) yields 0 or 1, picking which of the two head panels
                                // speaks.
                                int randomStateID = UnityEngine.Random.Range(0, 2);//0自己   1对手    随机选择自己还是对面
                                // If the game time lies within entry 0's inclusive window, entry 0
                                // is used. Otherwise entry 1's window is tried, and when neither
                                // window holds, nothing is shown.
                                if (statementArrData[i].typeParam[2] <= ctlTime && ctlTime <= statementArrData[i].typeParam[3])
                                {
                                    // With positions 0 and 1, statement[0] lands on the head whose
                                    // index equals scoreRank[0] and statement[1] on the other
                                    // head. Example: posIndex 1, scoreRank[0] = 1, randomStateID 0
                                    // gives statement[1] on head 0.
                                    if (posIndex == scoreRank[0])// 自己位置
                                    {
                                        if (randomStateID == posIndex)
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[0]);
                                        }
                                        else
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[1]);
                                        }
                                    }
                                    else //对面
                                    {
                                        if (randomStateID == posIndex)
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[1]);
                                        }
                                        else
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[0]);
                                        }
                                    }
                                }
                                else //弹第二条数据的时间点上 即150-300s上的数据
                                {
                                    // Same choice of head and text as above, but using the second
                                    // entry of the pair.
                                    if (statementArrData[i + 1].typeParam[2] <= ctlTime && ctlTime <= statementArrData[i + 1].typeParam[3])
                                    {
                                        if (posIndex == scoreRank[0])// 自己位置
                                        {
                                            if (randomStateID == posIndex)
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[0]);
                                            }
                                            else
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[1]);
                                            }
                                        }
                                        else //对面
                                        {
                                            if (randomStateID == posIndex)
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[1]);
                                            }
                                            else
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[0]);
                                            }
                                        }
                                    }
                                }
                                // Once the low bracket matches, the loop ends whether or not a
                                // time window matched, so the higher entries are never tried.
                                break;
                            }
                            else i++;
                        }
                        else   //300000 - 700000   第三条录入数据
                        {//中游   大于 300000小于 700000     
                            // Higher bracket: only a lower bound is checked here, so any gap at or
                            // above entry 2's typeParam[1] uses entries 2 and 3.
                            if (scoreRank[1] >= statementArrData[i].typeParam[1]) // >=300000
                            {
                                int randomStateID = UnityEngine.Random.Range(0, 2);//0自己   1对手    随机选择自己还是对面

                                if (statementArrData[i].typeParam[2] <= ctlTime && ctlTime <= statementArrData[i].typeParam[3])
                                {
                                    if (posIndex == scoreRank[0])// 自己位置
                                    {
                                        if (randomStateID == posIndex)
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[0]);
                                        }
                                        else
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[1]);
                                        }
                                    }
                                    else //对面
                                    {
                                        if (randomStateID == posIndex)
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[1]);
                                        }
                                        else
                                        {
                                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i].statement[0]);
                                        }
                                    }
                                }
                                else //弹第forth条数据的时间点上 即150-300s上的数据
                                {
                                    if (statementArrData[i + 1].typeParam[2] <= ctlTime && ctlTime <= statementArrData[i + 1].typeParam[3])
                                    {
                                        if (posIndex == scoreRank[0])// 自己位置
                                        {
                                            if (randomStateID == posIndex)
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[0]);
                                            }
                                            else
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[1]);
                                            }
                                        }
                                        else //对面
                                        {
                                            if (randomStateID == posIndex)
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[1]);
                                            }
                                            else
                                            {
                                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[i + 1].statement[0]);
                                            }
                                        }
                                    }
                                }
                            }
                            // Reached at index 2 whether or not the bound held, so no later
                            // entries are read.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base grab, passes the slow factor to the base HandSlowSpeed if a slow effect
        /// is active. For the local claw holding a non-common catch, it then shows a statement from
        /// the type-3, type-2 or type-4 list, depending on the breed. Here statement[0] always goes
        /// on this claw's own head and statement[1] on the other one.
        /// </summary>
        protected override void GraspFish(Vector3 fish2D)
        {
            base.GraspFish(fish2D);

            //   减速道具   速度减慢  
            if (propSpeedSlow != null && propSpeedSlow.m_GoodsEffect != null)
            {//触发减速状态         
                HandSlowSpeed(propSpeedSlow.m_GoodsEffect[0][0]);
            }
            //抓鱼成功   状态播报
            if (isSelf && grab_fishBase != null && grab_fishBase.fishBreed != BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
            {//自己 抓到特殊获取的鱼以及障碍物   
                List<MinerDoublePopUpStatementData> statementArrData = null;
                // Read once and shared by all three breed branches below.
                int[] scoreRank = ((UI_MinerDouble)UI_MinerDouble.GetInstance()).GetPlayerScoreDifference();
                int randomStateID = UnityEngine.Random.Range(0, 2);//0自己   1对手    随机选择自己还是对面         
                // Draws 1 to 99. Only the obstacle branches use it as a gate; the special-fish
                // branch ignores it.
                int randomOdds = UnityEngine.Random.Range(1, 100);  //抓到障碍物和 特殊道具随机

                // Special fish have no chance gate. Their entries use typeParam[2] as an inclusive
                // lower and typeParam[3] as an exclusive upper score-gap bound. If the gap falls
                // outside every tested range, nothing is shown.
                if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialFish) //触发特殊鱼类型的状态播报
                {
                    statementArrData = BY_MinerDoubleData.GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType.PopUpStatementType_3);
                    // Entry 0 is used when this claw's position matches scoreRank[0]; otherwise
                    // entry 1 is tried first and entry 2 second.
                    if (posIndex == scoreRank[0])// 自己获取特殊鱼 低于3w
                    {
                        if (scoreRank[1] >= statementArrData[0].typeParam[2] && scoreRank[1] < statementArrData[0].typeParam[3])
                        {
                            if (randomStateID == posIndex)
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[0]);
                            }
                            else
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[1]);
                            }
                        }
                    }
                    else // 对手获取特殊鱼 低于3w
                    {
                        if (scoreRank[1] >= statementArrData[1].typeParam[2] && scoreRank[1] < statementArrData[1].typeParam[3])
                        {
                            if (randomStateID == posIndex)
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[0]);
                            }
                            else
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[1]);
                            }
                        }
                        else if (scoreRank[1] >= statementArrData[2].typeParam[2] && scoreRank[1] < statementArrData[2].typeParam[3])
                        {
                            if (randomStateID == posIndex)
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[0]);
                            }
                            else
                            {
                                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[1]);
                            }
                        }

                    }
                }
                else if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish)//触发障碍类型的状态播报//进行随机触发
                {
                    // Same odds test as in HookBackShip: a draw above statementOdds ends the
                    // method with no statement.
                    if (randomOdds > BY_MinerDoubleData.statementOdds)
                    {
                        return;
                    }
                    statementArrData = BY_MinerDoubleData.GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType.PopUpStatementType_2);
                    // A gap of exactly 0 takes priority over the position test and uses entry 2;
                    // otherwise entry 0 is used when posIndex matches scoreRank[0], and entry 1
                    // when it does not.
                    if (scoreRank[1] == 0)//当玩家分数相同时  报  分数你只差哦
                    {
                        if (randomStateID == posIndex)
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[0]);
                        }
                        else
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[1]);
                        }
                    }
                    else if (posIndex == scoreRank[0])// 自己抓到障碍
                    {
                        if (randomStateID == posIndex)
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[0]);
                        }
                        else
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[1]);
                        }
                    }
                    else // 对手抓到障碍 
                    {
                        if (randomStateID == posIndex)
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[0]);
                        }
                        else
                        {
                            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[1]);
                        }
                    }
                }
                else if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialObstacles)//特殊障碍物（墨汁，减速）
                {

                    if (randomOdds > BY_MinerDoubleData.statementOdds)
                    {
                        return;
                    }
                    // The breed check above is what allows this cast. A catch marked
                    // TYPE_SpecialObstacles that is not a BY_MinerSpecialObstacles would throw
                    // here.
                    BY_MinerPropGoods propGoods = ((BY_MinerSpecialObstacles)grab_fishBase).propGoods;
                    statementArrData = BY_MinerDoubleData.GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType.PopUpStatementType_4);
                    if (propGoods != null)
                    {
                        // Ink uses entries 0 to 2 of the type-4 list: 2 for an equal score, 0 for
                        // the matching position, 1 for the other.
                        if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_INKBALL)//墨斗
                        {
                            if (scoreRank[1] == 0)//当玩家分数相同时  报  分数你只差哦
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[2].statement[1]);
                                }
                            }
                            else if (posIndex == scoreRank[0])// 自己抓到
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[0].statement[1]);
                                }
                            }
                            else // 对手抓到   对手播报 分数你有危险哦
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[1].statement[1]);
                                }
                            }
                        }
                        else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_REDUCESPEED)//减速
                        {
                            // Slow uses entries 3 to 5 in the same pattern: 5 for an equal score,
                            // 3 for the matching position, 4 for the other. So the type-4 list
                            // needs at least six entries.
                            if (scoreRank[1] == 0)//当玩家分数相同时*播报  *分数你只差哦 
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[5].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[5].statement[1]);
                                }
                            }
                            else if (posIndex == scoreRank[0])// 自己抓到减速
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[3].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[3].statement[1]);
                                }
                            }
                            else // 对手抓到  
                            {
                                if (randomStateID == posIndex)
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[4].statement[0]);
                                }
                                else
                                {
                                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowHeadStatement(randomStateID, statementArrData[4].statement[1]);
                                }
                            }
                        }
                    }
                }

                ///----------状态播报--End

            }
        }

        protected override void GolliderIng()
        {
            base.GolliderIng();
        }
        
        /// <summary>
        /// Accepts only the two effect types handled here and returns false for any other, so the
        /// caller can tell whether the claw took the effect. The param must be a BY_MinerPropGoods,
        /// or the cast throws.
        /// </summary>
        public override bool AddMinerGunState(Effect_TYPE istatus, object param)
        {
            if (istatus == Effect_TYPE.TYPE_SlowSpeed2_STATUS)
            {
                HandSpeedSlow((BY_MinerPropGoods)param);
            }
            else if (istatus == Effect_TYPE.TYPE_InkBall_STATUS)
            {
                HandInkBall((BY_MinerPropGoods)param);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Types other than these two are ignored without any result.
        /// </summary>
        public override void RemoveMinerGunState(Effect_TYPE istatus)
        {
            if (istatus == Effect_TYPE.TYPE_SlowSpeed2_STATUS)
            {
                SpeedSlowEnd();
            }
            else if (istatus == Effect_TYPE.TYPE_InkBall_STATUS)
            {
                InkBallEnd();
            }
        }

        public override void Reset()
        {
            base.Reset();
        }
        #region 减速道具
        /// <summary>
        /// Stores the effect, sets dragSpeed to the truncated base speed times m_GoodsEffect[0][0],
        /// and for the local claw starts a timer of m_GoodsEffect[0][1] seconds. Applying it again
        /// cancels the pending end, so the duration restarts rather than stacking. Non-local claws
        /// get no timer here, so their effect ends only when SpeedSlowEnd is called.
        /// </summary>
        public void HandSpeedSlow(BY_MinerPropGoods propGoods)
        {
            if (propGoods == null)
                return;
            propSpeedSlow = propGoods;
            dragSpeed = (int)(BY_GoldenMinerData.dragSpeed);  //普通爪子的移动速度
            dragSpeed = dragSpeed * propSpeedSlow.m_GoodsEffect[0][0];

            if (propSpeedSlow.m_GoodsEffect != null && isSelf)
            {
                CancelInvoke("SpeedSlowEnd");
                Invoke("SpeedSlowEnd", propSpeedSlow.m_GoodsEffect[0][1]);//总时间
            }
        }
        /// <summary>
        /// Clears the flag first, so later returns, grabs and robot aims no longer reapply the
        /// factor. It then resets the base slow state and restores the unslowed drag speed.
        /// </summary>
        public void SpeedSlowEnd()  //总时间一到
        {
            propSpeedSlow = null;
            HandSlowSpeed(0f);
            dragSpeed = (int)(BY_GoldenMinerData.dragSpeed);
        }
        #endregion

        #region 墨斗道具
        /// <summary>
        /// Stores the effect and, for the local claw only, shows the ink spots and schedules
        /// InkBallEnd after m_GoodsEffect[0][0] seconds.
        /// </summary>
        public void HandInkBall(BY_MinerPropGoods propGoods)    //墨斗道具
        {
            if (propGoods == null)
                return;
            propInkBall = propGoods;
            if (propInkBall.m_GoodsEffect != null && isSelf)//执行墨水泼出
            {
                // Cancelling both timers stops an earlier fade-out or hide from cutting off the
                // new spots when ink is applied again.
                CancelInvoke("InkBallEnd");
                CancelInvoke("FlyFinished");
                Invoke("InkBallEnd", propInkBall.m_GoodsEffect[0][0]);//墨斗道具效果时间
                // Spot positions come per claw position; Texture_InkArr must hold at least as many
                // textures as there are positions.
                float[][] posArr = BY_MinerDoubleData.inkPosArr[posIndex];
                for (byte i = 0; i < posArr.Length; i++)
                {//按顺序显示墨点的淡入
                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].transform.localPosition = Sdk.Tools.GetVector3(posArr[i][0], posArr[i][1], posArr[i][2]);
                    // Each spot fades in over 0.5 s, starting 0.2 s after the one before. Example:
                    // spot 3 starts at 0.6 s and is fully visible at 1.1 s. Alpha is set to 0
                    // before activation so no spot flashes at full opacity.
                    TweenAlpha tween = ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].GetComponent<TweenAlpha>();
                    tween.ResetToBeginning();
                    tween.from = 0;
                    tween.duration = 0.5f;
                    tween.delay = i * 0.2f;
                    tween.to = 1;
                    tween.PlayForward();
                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].alpha = 0;
                    ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Fades every ink texture, not only the ones this claw showed, from 1 to 0 over 0.3 s with
        /// no stagger. The hide is scheduled just once, on the first pass; if the array is empty,
        /// FlyFinished is never scheduled.
        /// </summary>
        public void InkBallEnd()  //总时间一到
        {// 做墨点循序消失
            for (byte i = 0; i < ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr.Length; i++)
            {
                TweenAlpha tween = ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].GetComponent<TweenAlpha>();
                tween.ResetToBeginning();
                tween.from = 1;
                tween.duration = 0.3f;
                tween.delay = 0;
                tween.to = 0;
                tween.PlayForward();
                if (i == 0)
                {
                    // The 0.3 s wait matches the fade duration, so the spots are deactivated only
                    // after they have become transparent.
                    Invoke("FlyFinished", 0.3f);
                }
            }
        }
        /// <summary>
        /// Deactivates all ink textures once the fade-out ends.
        /// </summary>
        private void FlyFinished()
        {
            for (byte i = 0; i < ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr.Length; i++)
            {
                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).Texture_InkArr[i].gameObject.SetActive(false);
            }
        }
        #endregion

        #region //使用到的道具显示在血条后
        /// <summary>
        /// Forwards the prop to the buff display; it does nothing before Init has created buffProp.
        /// </summary>
        public void UserProp(BY_MinerPropGoods propGoods)//使用到的道具显示在血条后
        {
            if (buffProp != null)
            {
                buffProp.UserMinerProp(propGoods);
            }
        }
        #endregion

        #region 机器人碰撞点计算
        /// <summary>
        /// For robots with a non-zero ability, projects the claw's 3D markers to UI screen
        /// coordinates, with values truncated to ints. Any other claw uses the base calculation.
        /// </summary>
        protected override void ComputeCollisionPoint()
        {
            if (robot && ability != 0)//当该角色为机器人时
            {
                // The first call, when the list is empty, adds one point per marker with no
                // offset. Later calls update those same objects in place, which relies on the
                // marker count staying the same.
                bool isFirst = (lisCollisionPoint.Count == 0) ? true : false;
                for (int i = 0; i < lisCollsion3dPoint.Count; i++)
                {
                    Vector3 v3_ToScreen = MyRoot.self.camera_UI_Info.WorldToScreenPoint(lisCollsion3dPoint[i].position);
                    if (isFirst)
                    {
                        lisCollisionPoint.Add(new CollisionPoint((int)v3_ToScreen.x, (int)v3_ToScreen.y));
                    }
                    else
                    {
                        // Later calls push marker 0 right by 33, marker 1 left by 33, marker 2 up
                        // by 28 and marker 3 down by 28; any further markers keep their projected
                        // position.
                        if (i == 0)
                            v3_ToScreen.x = v3_ToScreen.x + 33;//move与move的碰撞点
                        else if (i == 1)
                            v3_ToScreen.x = v3_ToScreen.x - 33;//move与move的碰撞点
                        else if (i == 2)
                            v3_ToScreen.y = v3_ToScreen.y + 28;//move与move的碰撞点
                        else if (i == 3)
                            v3_ToScreen.y = v3_ToScreen.y - 28;//move与move的碰撞点

                        lisCollisionPoint[i].x = (int)v3_ToScreen.x;
                        lisCollisionPoint[i].y = (int)v3_ToScreen.y;
                    }
                }
            }
            else base.ComputeCollisionPoint();
        }
        #endregion
        #region 机器人自动抓鱼
        /// <summary>
        /// Picks a fish for a robot claw. For each of six depth layers it slides the claw's
        /// collision points along its current angle to that layer's reference height and estimates
        /// the travel time. It then moves each common fish ahead by its expected travel and tests
        /// for overlap. It returns the first hit, or null when there are no claw points or no layer
        /// yields a fish.
        /// </summary>
        public BY_MinerFishBase RobotLaunchHook()
        {
            if (lisCollisionPoint.Count <= 0)
                return null;

            // Screen-y offsets for layers 1 to 6; each one is shifted below by half the screen
            // height. Example: with h_Screen 720, 86 becomes 446. The array is rebuilt on each
            // call, so the shift never builds up.
            int[] cenLengthY = new int[] { 86, 16, -54, -124, -194, -304 };//前6层前后距离参考
            // This is the same list object as lisCollisionPoint, so reading it uses the points
            // ComputeCollisionPoint last wrote.
            List<CollisionPoint> v2_Base3DPoint = lisCollisionPoint;//用于装和钩子一样高的点
            for (byte i = 0; i < cenLengthY.Length; i++)
            {
                cenLengthY[i] += BY_GlobalData.h_Screen / 2;//实际长度的二分之一的位置
                List<CollisionPoint> v2_EveryBase3DPoint = new List<CollisionPoint>();//每层钩子的所有碰撞点
                List<CollisionPoint> v2_BaseMove3DPoint = new List<CollisionPoint>();
                float abs_to_center_y = 0f;
                float abs_to_center_x = 0f;
                float expect_time = 0f;
                for (byte j = 0; j < v2_Base3DPoint.Count; j++)
                {
                    if (j == 0)
                    {
                        // Offset from point 0 to the layer height, then the x shift needed to move
                        // along the claw's angle. Example: angle 30° and dy 200 give a path of 200
                        // / 0.866 ≈ 230.9 and dx ≈ 230.9 × 0.5 ≈ 115.5.
                        abs_to_center_y = cenLengthY[i] - v2_Base3DPoint[j].y;//装置的居中位置计算————y方向
                        double cos = Math.Abs(abs_to_center_y / Math.Cos((Math.PI * (this.rotateAngle / 180f))));//前后距离参考里的x坐标
                        abs_to_center_x = (float)(cos * Math.Sin((Math.PI * (this.rotateAngle / 180f))));//装置的居中位置计算————X方向
                    }
                    // Every claw point receives the same shift, with dx and dy truncated to ints.
                    v2_EveryBase3DPoint.Add(new CollisionPoint((int)abs_to_center_x + v2_Base3DPoint[j].x, (int)abs_to_center_y + v2_Base3DPoint[j].y));//******转换点加位移量  多个点合并
                    if (j == 0)
                    {
                        float length = Vector3.Distance(new Vector3(v2_Base3DPoint[j].x, v2_Base3DPoint[j].y, 0), new Vector3(v2_EveryBase3DPoint[j].x, v2_EveryBase3DPoint[j].y, 0));
                        // Whole steps of dragSpeed, each counted as 0.033 s. Example: length 231
                        // with dragSpeed 10 gives 23 steps, so 0.759 s.
                        expect_time = ((int)(length / dragSpeed)) * 0.033f; //钩子到达前后距离参考y坐标的时间
                    }
                    else if (j == 1)//第二个点就别移动了，其余点无所谓
                    {
                        // The second claw point also gets a five-point cross: itself, ±33 in x and
                        // ±28 in y, matching the offsets used in ComputeCollisionPoint. With fewer
                        // than two claw points, this cross stays empty.
                        CollisionPoint cp = v2_EveryBase3DPoint[j];
                        v2_BaseMove3DPoint.Add(cp);
                        v2_BaseMove3DPoint.Add(new CollisionPoint(cp.x + 33, cp.y));
                        v2_BaseMove3DPoint.Add(new CollisionPoint(cp.x - 33, cp.y));
                        v2_BaseMove3DPoint.Add(new CollisionPoint(cp.x, cp.y + 28));
                        v2_BaseMove3DPoint.Add(new CollisionPoint(cp.x, cp.y - 28));
                    }
                }
                // Layers are numbered from 1, so pass i reads layer i + 1.
                BY_MinerFishBase[] arr_Fish = BY_MinerGame.GetInstance().fishManage.GetFishByLayer((byte)(i + 1));//前后层
                if (arr_Fish == null)
                    continue;
                for (byte j = 0; arr_Fish != null && j < arr_Fish.Length; j++)
                {//取出每层的鱼
                    List<CollisionPoint> v2_Fish3DPoint = arr_Fish[j].GetCollision();//判断鱼是否在钩子的碰撞区域

                    List<CollisionPoint> v2_FishMove3DPoint = new List<CollisionPoint>();//前3D坐标
                    // Fish of any breed other than common are skipped without a collision test.
                    if (arr_Fish[j].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)//只碰普通类型的鱼
                    {
                        //计算鱼的位移量  普通鱼
                        float distance = Vector3.Distance(arr_Fish[j].m_pFishBodyInfo.transform.position, arr_Fish[j].v3_NextPos);
                        // Only fish whose gap to v3_NextPos is greater than the distance they
                        // would swim in expect_time are shifted and tested; all other common fish
                        // are skipped.
                        if (distance > expect_time * arr_Fish[j].swimSpeed)//实时坐标和下一时刻的距离小于下一时刻钩子到达的时间就要进行预测，即比钩子快则预测
                        {
                            Vector3 dir = (arr_Fish[j].v3_NextPos - arr_Fish[j].m_pFishBodyInfo.transform.position);
                            dir = dir.normalized;
                            // Predicted movement in world units, divided by CHANGE_SCALE and
                            // truncated before being added to the fish's screen points.
                            Vector3 offset = dir * expect_time * arr_Fish[j].swimSpeed;
                            for (byte k = 0; k < v2_Fish3DPoint.Count; k++)
                            {
                                v2_Fish3DPoint[k].x += (int)(offset.x / BY_GoldenMinerData.CHANGE_SCALE);
                                v2_Fish3DPoint[k].y += (int)(offset.y / BY_GoldenMinerData.CHANGE_SCALE);
                                // The fish's second point gets a cross made from its collision
                                // size. It is uneven: +W-10 and -(W+10) in x, and the same pattern
                                // with H in y.
                                if (k == 1)
                                {
                                    v2_FishMove3DPoint.Add(v2_Fish3DPoint[k]);
                                    CollisionPoint cp = v2_Fish3DPoint[k];
                                    v2_FishMove3DPoint.Add(new CollisionPoint(cp.x + (arr_Fish[j].CollisionWidth - 10), cp.y));
                                    v2_FishMove3DPoint.Add(new CollisionPoint(cp.x - (arr_Fish[j].CollisionWidth + 10), cp.y));
                                    v2_FishMove3DPoint.Add(new CollisionPoint(cp.x, cp.y + (arr_Fish[j].CollisionHeight - 10)));
                                    v2_FishMove3DPoint.Add(new CollisionPoint(cp.x, cp.y - (arr_Fish[j].CollisionHeight + 10)));
                                }
                            }
                        }
                        else continue;
                    }
                    else continue;
                    //*******如果我的碰撞区域里有鱼，我就抓
                    if (BY_FishCollision.OccurCollision(v2_Fish3DPoint, v2_EveryBase3DPoint) || BY_FishCollision.OccurCollision(v2_FishMove3DPoint, v2_BaseMove3DPoint))
                    {
                        // A hit between the full point sets or between the two crosses returns
                        // this fish at once, so earlier layers and earlier fish in a layer win.
                        return arr_Fish[j];//如果有碰撞的鱼 返回
                    }
                    if (propSpeedSlow != null && propSpeedSlow.m_GoodsEffect != null)
                    {//减速状态
                        // While slowed, Range(0, 100) >= 60 is true for 40 of the 100 values, so
                        // each tested fish with no hit still has a 40 % chance of being returned.
                        if (UnityEngine.Random.Range(0, 100) >= 60)
                        {
                            return arr_Fish[j];
                        }
                    }
                }
            }
            // No claw points, no fish in any of the six layers, or no hit and no random pick.
            return null;
        }
        #endregion
    }
}
