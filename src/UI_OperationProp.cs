/*
 * Runs the player's timed item buffs in the mining game and lays out one icon slot for each active
 * buff. UseActiveProp and AddMinerProp apply an item's effect to the local gun or to the game, and
 * store it in a Grid_MinerProp slot with a remaining time. StartInvoke sets how that time is
 * scaled and counted. On time-limited levels a repeating 50 ms timer counts it down; on
 * step-limited levels each ReducePropStep call takes off one. When a buff runs out, its effect is
 * removed. Once the item count reaches zero, the slot is emptied and SortMinerProp repositions
 * every slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Sdk;
using Happy_BuYu.Miner;
using Happy_BuYu;
//操作道具管理
public class UI_OperationProp : MonoBehaviour
{
    private const string TAG = "UI_OperationProp ";
    /// <summary>
    /// Singleton set in Awake. The static API reads and changes all slot state through it, and
    /// several static methods return early while it is null.
    /// </summary>
    public static UI_OperationProp self;
    //道具面板克隆体
    public GameObject clone_Obj;
    //道具更新时长
    const int propCdTime_Change = 50;
    //道具列表
    List<Grid_MinerProp> list_MinerProp = new List<Grid_MinerProp>();

    void Awake()
    {
        self = this;
    }

    /// <summary>
    /// 判断是否使用激活道具
    /// </summary>
    public static BY_MinerPropGoods PropIsUsing(BY_MinerPropGoods.PropEffectType effectType)
    {
        // A null result means both "no such buff running" and "manager not yet awake".
        if (self == null)
            return null;
        for (int i = 0; i < self.list_MinerProp.Count; i++)
        {
            BY_MinerPropGoods goods = self.list_MinerProp[i].propGoods;
            // A slot counts as running only while its item has effect data and time left. Expired
            // slots that still hold a count do not block a new activation.
            if (goods != null && goods.m_GoodsEffect != null
                && goods.effectType == effectType
                && self.list_MinerProp[i].validTime > 0)
                return goods;
        }
        return null;
    }

    /// <summary>
    /// 使用激活道具
    /// </summary>
    public static bool UseActiveProp(BY_MinerGoodsBase propGoods)
    {
        if (propGoods == null || self == null)
            return false;
        // A hard cast, so passing any other BY_MinerGoodsBase subtype throws instead of returning
        // false.
        BY_MinerPropGoods minerPropGoods = (BY_MinerPropGoods)propGoods;
        // A bomb is applied straight to the gun and never gets a slot or a timer. The result of
        // AddGunState becomes the return value.
        if (minerPropGoods.m_GoodsEffect != null && minerPropGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_BOMB)
        {
            BY_MinerParamRecord.CreateInstance().DicAddCount("44", 1);
            return BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_Bomb_STATUS);
        }
        // Refuses to stack a second buff of an effect type that is still counting down.
        if (PropIsUsing(minerPropGoods.effectType) != null)
            return false;
        AddMinerProp(minerPropGoods);
        return true;
    }

    /// <summary>
    /// 停止计时器
    /// </summary>
    public static void StopInvoke()
    {
        if (self == null)
            return;
        // Stops only the countdown; slots, labels and active effects are left as they are.
        self.CancelInvoke("InvokeMethod");
    }

    /// <summary>
    /// Default until StartInvoke runs. UseProp and RefreshInfo both read it to pick the config
    /// column and the label format.
    /// </summary>
    private BY_MinerLevelBase.PassLevelLimitType limitType = BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME;
    /// <summary>
    /// Scale applied to configured durations: 1000 on time levels, so validTime is held in
    /// milliseconds, and 1 on step levels.
    /// </summary>
    private int rateValue = 1;
    /// <summary>
    /// 开启面板刷新
    /// </summary>
    public static void StartInvoke(BY_MinerLevelBase.PassLevelLimitType limitType)
    {
        if (self == null)
            return;
        self.limitType = limitType;
        if (self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
        {
            // Cancelling first keeps repeated StartInvoke calls from stacking several timers that
            // would each subtract time.
            self.CancelInvoke("InvokeMethod");
            // Fires every 0.05 s, matching the 50 subtracted per tick. For example, a configured
            // 10 becomes 10000 and runs out after 200 ticks, or 10 seconds.
            self.InvokeRepeating("InvokeMethod", propCdTime_Change * 0.001f, propCdTime_Change * 0.001f);
            self.rateValue = 1000;
        }
        else
        {
            // Step levels start no timer here; ReducePropStep does the counting instead.
            self.rateValue = 1;
        }
    }

    void InvokeMethod()
    {
        for (int i = 0; i < self.list_MinerProp.Count; i++)
        {
            BY_MinerPropGoods propGoods = self.list_MinerProp[i].propGoods;
            if (propGoods == null)
                continue;
            // Slots whose item has a global cycle are skipped, so they never expire through the
            // countdown and keep their effect until the slot is cleared or reused.
            if (self.list_MinerProp[i].validTime > 0 && self.list_MinerProp[i].propGoods.LimitCycle != BY_MinerPropGoods.PropCycleType.CycleType_Global)
            {
                self.list_MinerProp[i].validTime -= propCdTime_Change;
                // Clamps a negative remainder, such as 30 minus 50, to zero so that the label and
                // mask read as finished.
                if (self.list_MinerProp[i].validTime <= 0)
                {
                    self.list_MinerProp[i].validTime = 0;
                    // One expiry uses up one item. The slot keeps its goods and stays listed until
                    // the count reaches zero.
                    propGoods.m_GoodsCount--;
                    self.list_MinerProp[i].StopEffect();
                }
                self.list_MinerProp[i].RefreshInfo();
            }
            if (propGoods.m_GoodsCount <= 0)
            {
                // Clearing hides the slot but leaves it in the list with null goods, where
                // AddMinerProp can reuse it. The sort then moves it below occupied slots.
                self.list_MinerProp[i].CleanProp();
                SortMinerProp();
            }
        }
    }
    /// <summary>
    /// 减少道具时间
    /// </summary>
    public static void ReducePropStep()
    {
        // Does nothing on time levels, so the two countdown paths never both run for the same
        // level type.
        if (self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
        {
            for (int i = 0; i < self.list_MinerProp.Count; i++)
            {
                BY_MinerPropGoods propGoods = self.list_MinerProp[i].propGoods;
                if (propGoods == null)
                    continue;
                if (self.list_MinerProp[i].validTime > 0 && self.list_MinerProp[i].propGoods.LimitCycle != BY_MinerPropGoods.PropCycleType.CycleType_Global)
                {
                    // One step costs one unit, because rateValue is 1 on step levels.
                    self.list_MinerProp[i].validTime -= 1;
                    if (self.list_MinerProp[i].validTime <= 0)
                    {
                        self.list_MinerProp[i].validTime = 0;
                        propGoods.m_GoodsCount--;
                        self.list_MinerProp[i].StopEffect();
                    }
                    self.list_MinerProp[i].RefreshInfo();

                }
                if (propGoods.m_GoodsCount <= 0)
                {
                    self.list_MinerProp[i].CleanProp();
                    SortMinerProp();
                }
            }
        }
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public static Vector3 AddMinerProp(BY_MinerPropGoods propGoods, bool sort = true)
    {
        if (propGoods == null || self == null)
            return Vector3.zero;
        bool propIsUsing = false;
        for (int i = 0; i < self.list_MinerProp.Count; i++)
        {
            BY_MinerPropGoods minerProp = self.list_MinerProp[i].propGoods;
            // Reuses the first slot that is empty, holds the same goods number, or holds the same
            // effect type. A new activation therefore replaces a matching buff instead of adding a
            // second icon.
            if (minerProp == null || minerProp.m_GoodsNum == propGoods.m_GoodsNum
                || minerProp.effectType == propGoods.effectType)
            {
                // A reused slot keeps its old index, which CleanProp reset to zero for emptied
                // slots, so it sorts to the front. The goods count is not reset here, and UseProp
                // applies nothing if that count is zero.
                self.list_MinerProp[i].Init(propGoods);
                self.list_MinerProp[i].UseProp();
                propIsUsing = true;
                break;
            }
        }
        if (!propIsUsing)
        {
            // New slots start with exactly one item, so a single expiry empties them.
            propGoods.m_GoodsCount = 1;
            // The new slot's index is its insertion position, which makes newer buffs sort further
            // right to left.
            Grid_MinerProp prop = new Grid_MinerProp(propGoods, self.list_MinerProp.Count);
            prop.UseProp();
            self.list_MinerProp.Add(prop);
        }
        // Returns where the activated buff's icon ends up, or Vector3.zero if no slot matches.
        return SortMinerProp(propGoods);
    }

    /// <summary>
    /// 移除所有道具
    /// </summary>
    public static void RemoveAllProp()
    {
        if (self != null)
        {
            // CleanProp calls StopEffect, so every running buff is removed from the gun before the
            // slots are dropped.
            for (int i = 0; i < self.list_MinerProp.Count; i++)
            {
                self.list_MinerProp[i].CleanProp();
            }
            self.list_MinerProp.Clear();
            self.CancelInvoke("InvokeMethod");
        }
    }

    public static void CleanAll()
    {
        // After this, the null checks in the static methods make them return early. ReducePropStep
        // and SortMinerProp have no such check.
        self.list_MinerProp = null;
        self = null;
    }

    /// <summary>
    /// 道具排序条件
    /// </summary>
    public static int ComparMinerProp(Grid_MinerProp x, Grid_MinerProp y)
    {
        // Orders higher sort values first and never returns 0, so equal values are still treated
        // as different.
        if (x.GetSortValue() >= y.GetSortValue())
            return -1;
        else
            return 1;
    }

    public static int GetSortValue(Grid_MinerProp x)
    {
        int sortValue = 0;
        if (x.propGoods != null)
        {
            sortValue += 10000;
            // An occupied slot scores 10000 − index×1000 and an empty slot scores 0. For example,
            // index 0 gives 10000, index 3 gives 7000, and index 11 gives −1000, which sorts below
            // empty slots.
            sortValue -= x.index * 1000;
        }
        return sortValue;
    }

    /// <summary>
    /// 道具排序
    /// </summary>
    public static Vector3 SortMinerProp(BY_MinerPropGoods propGoods = null)
    {
        Vector3 vecResult = Vector3.zero;
        // Replaces the list with a new sorted copy. OrderByDescending is stable, so slots with
        // equal scores keep their relative order.
        self.list_MinerProp = self.list_MinerProp.OrderByDescending((Grid_MinerProp a) => GetSortValue(a)).ToList();
        for (int i = 0; i < self.list_MinerProp.Count; i++)
        {
            Vector3 vecPos = Vector3.zero;
            // Slots are laid out right to left, 80 units apart on a fixed row: slot 0 at x 420,
            // slot 1 at 340, slot 2 at 260. Empty, hidden slots are positioned too.
            vecPos.x = (420 - i * 80);
            vecPos.y = 280;
            self.list_MinerProp[i].obj_Prop.transform.localPosition = vecPos;
            if (propGoods != null)
            {
                BY_MinerPropGoods go = self.list_MinerProp[i].propGoods;
                // Uses the same match rule as AddMinerProp. If several slots match, the last one
                // in sorted order wins.
                if (go != null && (go.m_GoodsNum == propGoods.m_GoodsNum || go.effectType == propGoods.effectType))
                    vecResult = vecPos;
            }
        }

        return vecResult;
    }

    /// <summary>
    /// 道具项
    /// </summary>
    public class Grid_MinerProp
    {
        /// <summary>
        /// 界面克隆体
        /// </summary>
        public GameObject obj_Prop;
        /// <summary>
        /// 道具数据
        /// </summary>
        public BY_MinerPropGoods propGoods;
        /// <summary>
        /// 道具图标
        /// </summary>
        public UISprite spr_icon;
        /// <summary>
        /// 道具CD遮罩
        /// </summary>
        public UISprite spr_mask;
        /// <summary>
        /// 道具有效时间
        /// </summary>
        public UILabel lab_validTime;

        /// <summary>
        /// Insertion order used only for sorting. CleanProp resets it to 0.
        /// </summary>
        public int index;

        /// <summary>
        /// Remaining duration: milliseconds on time levels, steps on step levels. PropIsUsing
        /// treats anything above 0 as running.
        /// </summary>
        public float validTime;

        /// <summary>
        /// Full duration at activation, used only as the denominator of the mask fill.
        /// </summary>
        public float maxValidTime;
        /// <summary>
        /// 构造
        /// </summary>
        public Grid_MinerProp(BY_MinerPropGoods initProp, int index)
        {
            // Init runs before index is set. It needs self.clone_Obj, so the manager must already
            // be awake.
            Init(initProp);
            this.index = index;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(BY_MinerPropGoods initProp)
        {
            if (obj_Prop == null)
            {
                // The clone is created once per slot and then reused by later Init calls after
                // CleanProp hides it.
                obj_Prop = Tools.Instantiate(self.clone_Obj, self.transform, Vector3.zero, Vector3.one);
            }
            obj_Prop.SetActive(true);
            this.propGoods = initProp;
            //获取组件
            if (spr_icon == null)
            {
                spr_icon = obj_Prop.transform.FindChild("spr_Icon").GetComponent<UISprite>();
                spr_mask = obj_Prop.transform.FindChild("spr_Mask").GetComponent<UISprite>();
            }
            if (lab_validTime == null)
            {
                lab_validTime = obj_Prop.transform.FindChild("lab_validTime").GetComponent<UILabel>();
                // The label starts hidden, and RefreshInfo shows it once time remains.
                lab_validTime.gameObject.SetActive(false);
            }
            PicLib.SetUISpriteByNum(spr_icon, propGoods.m_GoodsIcon);
            spr_icon.transform.localScale = Vector3.one * 0.53f;
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        public void UseProp()
        {
            // Nothing is applied, and no time is set, unless the item still has a count and effect
            // data. Effect types not listed below keep the slot's previous validTime.
            if (propGoods.m_GoodsCount > 0 && propGoods.m_GoodsEffect != null)
            {
                if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK)
                {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("30", 1);
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_GoldHand_STATUS);
                    // The duration is taken from row 0 of the effect table, in the column at
                    // limitType's numeric value minus one, and scaled by rateValue. For example, a
                    // value of 8 on a time level gives 8000 ms, shown as 8.
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SIGHTGLASS)
                {
                    // Unlike the other effects, this one updates its record through DicAddExist
                    // rather than DicAddCount.
                    BY_MinerParamRecord.CreateInstance().DicAddExist("52", 1);
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_AimMirror_STATUS);
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_FROZEN)
                {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("40", 1);
                    BY_MinerGame.GetInstance().HandleAddFreeze();
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_BUNGEBEDSTRAWHERB)
                {
                    BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_Clover_STATUS);
                    // This effect always reads column 0, whatever the level's limit type.
                    validTime = propGoods.m_GoodsEffect[0][(byte)0] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)0] * self.rateValue;
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME)
                {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("37", 1);
                    // Besides the buff's own timer, the unscaled configured value is added to the
                    // level's remaining time.
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).AddCurTime(propGoods.m_GoodsEffect[0][(byte)self.limitType - 1]);
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_HANDSLOW)
                {
                    // These read the column at limitType itself rather than limitType minus one.
                    // Element 0 of the same row is passed as the slow-speed parameter.
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType] * self.rateValue;
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType] * self.rateValue;
                    if (propGoods != null && propGoods.m_GoodsEffect != null)
                        BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS, propGoods.m_GoodsEffect[0][0]);
                }
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_QUICKBACK)
                {
                    BY_MinerParamRecord.CreateInstance().DicAddCount("46", 1);
                    validTime = propGoods.m_GoodsEffect[0][(byte)self.limitType] * self.rateValue;
                    // QUICKBACK also applies the slow-speed gun state, so StopEffect removes that
                    // same state for it.
                    maxValidTime = propGoods.m_GoodsEffect[0][(byte)self.limitType - 1] * self.rateValue;
                    if (propGoods != null && propGoods.m_GoodsEffect != null)
                        BY_MinerGame.GetInstance().minerGunManage.AddGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS, propGoods.m_GoodsEffect[0][0]);
                }
                // Updates the label and mask at once, so the icon reflects the new duration before
                // the first tick.
                RefreshInfo();
            }
        }

        /// <summary>
        /// 刷新信息
        /// </summary>
        public void RefreshInfo()
        {
            // Time levels show whole seconds rounded up, so 2450 ms shows as 3. Step levels show
            // the raw step count.
            if (self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
                lab_validTime.text = Mathf.CeilToInt(validTime / self.rateValue) + "";
            else if (self.limitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
                lab_validTime.text = validTime + "";
            if (validTime <= 0)
                lab_validTime.gameObject.SetActive(false);
            else
                lab_validTime.gameObject.SetActive(true);
            // Global-cycle buffs and finished buffs show no cooldown mask.
            if (validTime <= 0 || this.propGoods.LimitCycle == BY_MinerPropGoods.PropCycleType.CycleType_Global)
                spr_mask.gameObject.SetActive(false);
            else
            {
                // The mask shrinks as time runs out; for example, 2500 of 10000 gives a fill of
                // 0.25.
                spr_mask.fillAmount = validTime / maxValidTime;
                spr_mask.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 清空道具信息
        /// </summary>
        public void CleanProp()
        {
            // Must run before propGoods is cleared, because StopEffect decides what to remove from
            // the goods' effect type.
            StopEffect();
            index = 0;
            this.propGoods = null;
            if (obj_Prop != null)
                obj_Prop.SetActive(false);
        }

        /// <summary>
        /// 停止道具效果
        /// </summary>
        public void StopEffect()
        {
            // Only gun states and freeze are reversed. The clover and added-time effects have no
            // removal branch here.
            if (propGoods != null && propGoods.m_GoodsEffect != null)
            {
                if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK)
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_GoldHand_STATUS);
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SIGHTGLASS)
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_AimMirror_STATUS);
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_FROZEN)
                    BY_MinerGame.GetInstance().RemoveFreeze();
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_HANDSLOW)
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS);
                else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_QUICKBACK)
                    BY_MinerGame.GetInstance().minerGunManage.RemoveGunState(BY_MinerGame.GetInstance().selfPosIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed_STATUS);
            }
        }

        /// <summary>
        /// Same formula as the static GetSortValue, applied to this slot.
        /// </summary>
        public int GetSortValue()
        {
            int sortValue = 0;
            if (propGoods != null)
            {
                sortValue += 10000;
                sortValue -= index * 1000;
            }
            return sortValue;
        }
    }
}
