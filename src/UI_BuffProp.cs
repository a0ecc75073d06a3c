/*
 * Tracks the local player's active prop buffs in the two-player miner mode. Each used prop gets a
 * grid slot under the double-mode UI's OperatProp node, holding an icon, a countdown label and a
 * fill mask. UserMinerProp reuses a matching or empty slot or appends a new one, and UseProp then
 * applies the effect and sets the duration. In time mode StartInvoke runs InvokeMethod every 0.05
 * s, which drains durations, undoes expired effects and clears spent slots. SortMinerProp lays the
 * slots out in a row on the player's side. Every slot reads limitType and rateValue from the
 * static self.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Happy_BuYu.Miner;
using DG.Tweening;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Sdk;

public class UI_BuffProp : MonoBehaviour {
    /// <summary>
    /// One buff slot. It holds the remaining duration (validTime) and the full duration
    /// (maxValidTime), both in scaled units. index fixes the slot's place in the sort order.
    /// </summary>
    public class Grid_MinerProp {
        public GameObject obj_Prop;
        public BY_MinerPropGoods propGoods;
        public UISprite spr_icon;
        public UISprite spr_mask;
        public UILabel lab_validTime;
        public int index;
        public float validTime;
        public float maxValidTime;

        /// <summary>
        /// 进入游戏初始化的Prop
        /// </summary>
        /// <param name="initProp">Init prop.</param>
        public Grid_MinerProp(BY_MinerPropGoods initProp, int index) {
            // index is assigned after Init, so Init does not depend on it.
            Init(initProp);
            this.index = index;
        }
        public void Init(BY_MinerPropGoods initProp) {
            // The prop object is created only once, under the OperatProp node of the current UI
            // cast to UI_MinerDouble. Later Init calls only show it again, which lets emptied
            // slots be refilled.
            if (obj_Prop == null)
            {
                obj_Prop = Sdk.Tools.Instantiate(BY_MinerGame.GetInstance().Clone_Prop,((UI_MinerDouble)UI_MinerBase.GetInstance()).OperatProp, Vector3.zero, Vector3.one);
            }
            obj_Prop.SetActive(true);
            propGoods = initProp;

            // These child lookups also run only once. The label starts hidden until RefreshInfo
            // finds time left.
            if (spr_icon == null)
            {
                spr_icon = obj_Prop.transform.FindChild("spr_Icon").GetComponent<UISprite>();

                spr_mask = obj_Prop.transform.FindChild("spr_Mask").GetComponent<UISprite>();
            }

            if (lab_validTime == null)
            {
                lab_validTime = obj_Prop.transform.FindChild("lab_validTime").GetComponent<UILabel>();
                lab_validTime.gameObject.SetActive(false);
            }
            PicLib.SetUISpriteByNum(spr_icon, propGoods.m_GoodsIcon);
            spr_icon.transform.localScale = Vector3.one * 0.53f;
        }
        public void UseProp() {
            // Nothing happens unless the prop still has uses and an effect table. For most types
            // the duration is effect[0][limit type value minus one] times rateValue. For example,
            // a table value of 8 in time mode gives 8 × 1000 = 8000, which InvokeMethod drains at
            // 50 per tick over 160 ticks.
            if (propGoods.m_GoodsCount > 0 && propGoods.m_GoodsEffect != null) {
                if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK) {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("30", 1);
                    // The gold-hook state is added only to the local player's seat.
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_GoldHand_STATUS, null);

                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                }else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SIGHTGLASS) {
                    BY_MinerParamRecord.CreateInstance().DicAddExist("52", 1);
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_AimMirror_STATUS, null);

                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_FROZEN) {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("40", 1);
                    // Freeze goes through the game instance rather than a gun state; StopEffect
                    // undoes it with RemoveFreeze.
                    BY_MinerGame.GetInstance().HandleAddFreeze();

                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_BUNGEBEDSTRAWHERB) {
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_Clover_STATUS, null);

                    // This type always reads the first column, whatever the limit type.
                    validTime = propGoods.m_GoodsEffect[0][0] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][0] * UI_BuffProp.self.rateValue;
                }else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME) {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("37", 1);

                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    ((UI_GoldenMiner)UI_MinerBase.GetInstance()).AddCurTime(propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1]);
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_HANDSLOW) {
                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType] * UI_BuffProp.self.rateValue;
                    if (propGoods != null && propGoods.m_GoodsEffect != null) {
                        // The first table value is passed to the slow-speed state as its
                        // parameter.
                        BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS
                                                                              , propGoods.m_GoodsEffect[0][0]);
                    }
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_QUICKBACK) {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("46", 1);

                    validTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(int)UI_BuffProp.self.limitType - 1] * UI_BuffProp.self.rateValue;
                    if (propGoods != null && propGoods.m_GoodsEffect != null) {
                        BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS
                                                                              , propGoods.m_GoodsEffect[0][0]);
                    }
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_INKBALL) {
                    // For ink ball and speed reduction this method only sets a duration and adds
                    // no state. Speed reduction reads column 1.
                    validTime = propGoods.m_GoodsEffect[0][0] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][0] * UI_BuffProp.self.rateValue;
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_REDUCESPEED) {
                    validTime = propGoods.m_GoodsEffect[0][1] * UI_BuffProp.self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][1] * UI_BuffProp.self.rateValue;
                }

                // Refreshes so the label and mask show the new duration at once.
                RefreshInfo();
            }
        }
        public void RefreshInfo() {
            if (UI_BuffProp.self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME) {
                // Time mode shows seconds rounded up, so 7950 / 1000 = 7.95 shows as 8. Step mode
                // shows the raw value.
                lab_validTime.text = Mathf.CeilToInt(validTime / UI_BuffProp.self.rateValue) + "";
            } else if (UI_BuffProp.self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP) {
                lab_validTime.text = validTime + "";
            } 

            if (validTime <= 0) {
                lab_validTime.gameObject.SetActive(false);
            }else {
                lab_validTime.gameObject.SetActive(true);
            }

            // Expired props and global-cycle props show no mask. Otherwise the fill is remaining
            // over full time, so 4000 of 8000 fills half.
            if(validTime <= 0 || propGoods.LimitCycle == BY_MinerPropGoods.PropCycleType.CycleType_Global) {
                spr_mask.gameObject.SetActive(false);
            }else {
                spr_mask.fillAmount = validTime/ maxValidTime;
                spr_mask.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Undoes the effect, then empties the slot. The effect must be stopped first because
        /// StopEffect reads propGoods. The object is only hidden, and the slot stays in the list so
        /// UserMinerProp can fill it again.
        /// </summary>
        public void CleanProp() {
            StopEffect();

            index = 0;
            propGoods = null;
            if (obj_Prop != null) {
                obj_Prop.SetActive(false);
            }
        }
        /// <summary>
        /// Only the listed effect types remove a state here; for any other type nothing is undone.
        /// </summary>
        public void StopEffect() {
            if (propGoods != null && propGoods.m_GoodsEffect != null) {
                if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK) {
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_GoldHand_STATUS);
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SIGHTGLASS) {
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_AimMirror_STATUS);

                }else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_FROZEN) {
                    BY_MinerGame.GetInstance().RemoveFreeze();

                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_HANDSLOW) {
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS);
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_QUICKBACK) {
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS);
                } else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_REDUCESPEED) {
                        // The speed-reduction state is removed from the other seat: seat 1 when
                        // the local seat is 0, otherwise seat 0.
                        byte posIndex = 0;
                        if(BY_MinerGame.GetInstance().selfPosIndex == 0) {
                            posIndex = 1;
                        }
                        BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(posIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed2_STATUS);
                }     
                    
            }
        }

        /// <summary>
        /// A filled slot scores 10000 minus 1000 per index, so index 0 gives 10000 and index 2
        /// gives 8000. An empty slot scores 0 and sorts last.
        /// </summary>
        public int GetSortValue() {
            int levelSort = 0;

            if (propGoods != null) {
                levelSort += 10000;
                //index越小，同理位置越高
                levelSort -= index * 1000;
            }
            return levelSort;
        }
    }
    private const string TAG = "UI_BuffProp ";
    /// <summary>
    /// Milliseconds taken off per tick. With the 0.05 s interval this matches real time when
    /// durations are scaled by 1000.
    /// </summary>
    private const int propCdTime_Change = 50; //毫秒,

    /// <summary>
    /// Shared instance whose limitType and rateValue every slot reads. It is set in Awake, which
    /// must run before any prop is used.
    /// </summary>
    private static UI_BuffProp self;
    public BY_GunsightDouble gunsightDouble;

    private List<Grid_MinerProp> list_MinerProp = new List<Grid_MinerProp>();
    private BY_MinerLevelBase.PassLevelLimitType limitType = BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME;
    /// <summary>
    /// Scale applied to table durations: 1000 in time mode, so durations count in milliseconds, and
    /// 1 otherwise.
    /// </summary>
    private int rateValue = 1;

    void Awake() {
        self = this;
    }
    public void StopInvoke() {
        CancelInvoke("InvokeMethod");
    }
    /// <summary>
    /// Time mode restarts the 0.05 s tick and scales durations by 1000. Other modes use a scale of
    /// 1 and start no tick.
    /// </summary>
    public void StartInvoke(BY_MinerLevelBase.PassLevelLimitType limitType) {
        this.limitType = limitType;
        if (limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME) {
            CancelInvoke("InvokeMethod");
            InvokeRepeating("InvokeMethod", 0.05f, 0.05f);
            rateValue = 1000;
        } else {
            rateValue = 1;
        }
    }
    /// <summary>
    /// On each tick, every filled slot that has time left and is not global-cycle loses 50. When it
    /// reaches zero it is clamped to 0, one use is taken from the goods count and the effect is
    /// undone. Any filled slot whose count is then 0 or less is emptied and the row is laid out
    /// again.
    /// </summary>
    private void InvokeMethod() {
        for (int i = 0; i < list_MinerProp.Count; i++) {
            BY_MinerPropGoods minerGoods = list_MinerProp[i].propGoods;

            if (minerGoods != null) {
                if (list_MinerProp[i].validTime > 0 && list_MinerProp[i].propGoods.LimitCycle != BY_MinerPropGoods.PropCycleType.CycleType_Global) {
                    list_MinerProp[i].validTime -= propCdTime_Change;
                    if (list_MinerProp[i].validTime <= 0) {
                        list_MinerProp[i].validTime = 0;
                        minerGoods.m_GoodsCount--;
                        list_MinerProp[i].StopEffect();
                    }
                    list_MinerProp[i].RefreshInfo();
                }
                if (minerGoods.m_GoodsCount <= 0) {
                    list_MinerProp[i].CleanProp();
                    SortMinerProp();
                }
            }
        }
    }

    
    /// <summary>
    /// Fills the first slot that is empty or holds the same goods number or effect type; it swaps
    /// in the new goods and restarts the duration, and the slot keeps its index. If no slot
    /// matches, the count is set to 1 and a new slot is added at the next index. Returns the
    /// laid-out position of the slot that holds this prop.
    /// </summary>
    public Vector3 UserMinerProp(BY_MinerPropGoods propGoods) {
        bool isFindSamePropType = false;
        for (int i = 0; i < list_MinerProp.Count; i++) {
            BY_MinerPropGoods minerGoods = list_MinerProp[i].propGoods;

            if (minerGoods == null || minerGoods.m_GoodsNum == propGoods.m_GoodsNum || minerGoods.effectType == propGoods.effectType) {
                list_MinerProp[i].Init(propGoods);
                list_MinerProp[i].UseProp();
                isFindSamePropType = true;
                break;
            }
        }

        if (!isFindSamePropType) {
            propGoods.m_GoodsCount = 1;
            Grid_MinerProp gridProp = new Grid_MinerProp(propGoods, list_MinerProp.Count);
            gridProp.UseProp();

            list_MinerProp.Add(gridProp);
        }
        return SortMinerProp(propGoods);
    }
    /// <summary>
    /// Empties and hides every slot, removes all slots from the list and stops the tick.
    /// </summary>
    public void RemoveAllProp() {
        for (int i = 0; i < list_MinerProp.Count; i++) {
            list_MinerProp[i].CleanProp();
        }
        list_MinerProp.Clear();
        CancelInvoke("InvokeMethod");
    }

    /// <summary>
    /// Drops the list reference itself. Unlike RemoveAllProp, it does not hide the slots or cancel
    /// the tick.
    /// </summary>
    public void CleanAll() {
        list_MinerProp = null;
    }

    
    /// <summary>
    /// Returns -1 when x scores at least as high as y, so higher scores come first. It never
    /// returns 0, even when x is compared with itself.
    /// </summary>
    public static int ComparMinerProp(Grid_MinerProp x, Grid_MinerProp y) {
        //返回值为负数, 则x 在y前面,
        if (x.GetSortValue() >= y.GetSortValue()) {          
            return -1;
        }
        return 1;
    }
    /// <summary>
    /// Uses the same scoring as the slot's own GetSortValue; SortMinerProp uses it as the sort key.
    /// </summary>
    public static int GetSortValue(Grid_MinerProp x) {
        int sortValue = 0;
        if (x.propGoods != null) {
            sortValue += 10000;
            sortValue -= x.index * 1000;
        }
        return sortValue;
    }
    /// <summary>
    /// Orders slots by descending score, so filled slots come first in index order and empty ones
    /// follow. They are then laid in a row at y 247, 59 units apart. Seat 0 runs right from x -464
    /// and seat 1 runs left from 464, so the third slot on seat 0 sits at -464 + 2 × 59 = -346.
    /// gunsightDouble must be set to give the seat.
    /// </summary>
    public Vector3 SortMinerProp(BY_MinerPropGoods propGoods = null) {
        Vector3 goodsPos = Vector3.zero;
        //根据拥有道具的index 排序摆出道具
        list_MinerProp = list_MinerProp.OrderByDescending(a => GetSortValue(a)).ToList();
        for (int i = 0; i < list_MinerProp.Count; i++) {          
            Vector3 vec = Vector3.zero;
            if (gunsightDouble.posIndex == 0) {
                vec.x = (-464 + i * 59);
            } else {
                vec.x = (464 - i * 59);
            }
            vec.y = 247;
            list_MinerProp[i].obj_Prop.transform.localPosition = vec;

            // When a prop is given, the position of the slot matching it by goods number or effect
            // type is returned; otherwise the result is Vector3.zero.
            if (propGoods != null) {
                BY_MinerPropGoods minerGoods = list_MinerProp[i].propGoods;
                if (minerGoods != null && (minerGoods.m_GoodsNum == propGoods.m_GoodsNum || minerGoods.effectType == propGoods.effectType)) {
                    //这个也表示道具是通过炮台发射而得出的坐标, 所以返回的坐标可以表示发射炮台的位置
                    goodsPos = vec;
                }
            }
        }
        return goodsPos;
    }
}
