/*
 * Keeps the player's miner goods in memory, grouped by goods type, and builds the prop objects
 * that fill it from the prop table. BY_MinerGoodsManage holds one list per type, and the prop type
 * is the only type. Init replaces the prop list from a server response, AddProp merges amounts
 * into it, and the lookup and count methods search it by goods number. Each BY_MinerPropGoods
 * copies its name, icon, use type, effect type and effect parameters from the MinerPropData row
 * returned by BY_GoldenMinerData.GetPropDataByNum. RandomAward turns a treasure-box prop into a
 * weighted random reward that is handed to the UI prop panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sdk;
using PokerCommon.Util;
using PokerUtil;

namespace Happy_BuYu.Miner
{
	public class BY_MinerGoodsManage
	{
		private const string TAG = "BY_MinerGoodsManage ";

		/// <summary>
		/// Goods lists keyed by type, each searched linearly by m_GoodsNum. AddProp adds to the
		/// first entry with a matching number instead of appending a duplicate.
		/// </summary>
		private Dictionary<BY_MinerGoodsBase.MinerGoodsType, List<BY_MinerGoodsBase>> dic_Goods = new Dictionary<BY_MinerGoodsBase.MinerGoodsType, List<BY_MinerGoodsBase>>();

        /// <summary>
        /// GetInstance returns whatever is stored here, and CleanAllData sets it back to null.
        /// </summary>
        private static BY_MinerGoodsManage self;

        public static BY_MinerGoodsManage GetInstance()
        {
            return self;
        }

		/// <summary>
		/// Replaces the whole prop list with one new entry per response item, in response order. A
		/// null list leaves the stored goods untouched, while an empty list stores an empty prop
		/// list. Unlike AddProp, duplicate ids in the response are not merged.
		/// </summary>
		public void Init(List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> param_ListProp)
		{
			if (param_ListProp == null)
			{
				return;
			}

			List<BY_MinerGoodsBase> tempList = new List<BY_MinerGoodsBase>();

			if (param_ListProp.Count > 0)
			{
				for (int i = 0; i < param_ListProp.Count; i++)
				{
					BY_MinerPropGoods temp = new BY_MinerPropGoods(param_ListProp[i].iPropId);

					temp.m_GoodsCount = param_ListProp[i].iPropAmount;

					tempList.Add(temp);
				}
			}

			this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP] = tempList;
		}

		/// <summary>
		/// Sends each response item through AddProp(int, int), so amounts are added to existing
		/// entries rather than replacing the list as Init does.
		/// </summary>
		public void AddProp(List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> param_ListProp)
		{
			if (param_ListProp.Count > 0)
			{
				for (int i = 0; i < param_ListProp.Count; i++)
				{
					AddProp(param_ListProp[i].iPropId, param_ListProp[i].iPropAmount);
				}
			}
		}

		/// <summary>
		/// Adds count to the prop whose number is propNum, creating the prop list on first use and
		/// appending a new prop if none matches. A negative number or count is ignored. Example:
		/// holding prop 5 with count 2, AddProp(5, 3) leaves count 5, and AddProp(7, 1) appends a
		/// new prop 7 whose default count of 1 is overwritten with 1.
		/// </summary>
		public void AddProp(int propNum, int count)
		{
			if (propNum < 0 || count < 0)
			{
				return;
			}

			bool ishave = false;

			// When the list is newly created there is nothing to search, so ishave stays false and
			// the new prop is appended below.
			if (!this.dic_Goods.ContainsKey(BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP))
			{
				this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP] = new List<BY_MinerGoodsBase>();
			}
			else
			{
				for (int j = 0; j < this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP].Count; j++)
				{
					if (this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP][j].m_GoodsNum == propNum)
					{
						ishave = true;

						this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP][j].m_GoodsCount += count;

						break;
					}
				}
			}

			if (!ishave)
			{
				BY_MinerPropGoods temp = new BY_MinerPropGoods(propNum);
				temp.m_GoodsCount = count;
				this.dic_Goods[BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP].Add(temp);
			}
		}

		/// <summary>
		/// Returns the stored list itself rather than a copy, so changes made by the caller change
		/// the manager's data. Returns null when the type has never been set.
		/// </summary>
		public List<BY_MinerGoodsBase> GetSingeTypeGoodsListByType(BY_MinerGoodsBase.MinerGoodsType type)
		{
			if (this.dic_Goods.ContainsKey(type))
			{
				return this.dic_Goods[type];
			}

			return null;
		}

        /// <summary>
        /// True when any goods of this type has the given number, whatever its count, so a prop
        /// whose count has dropped to 0 still counts as held.
        /// </summary>
        public bool GetSingeGoodsIsHaveByTypeAndNum(BY_MinerGoodsBase.MinerGoodsType type, int num)
        {
            if (this.dic_Goods.ContainsKey(type))
            {
                List<BY_MinerGoodsBase> tempList = this.dic_Goods[type];
                if (tempList != null && tempList.Count > 0)
                {
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (tempList[i].m_GoodsNum == num)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Adds addValue, which may be negative, to the first matching goods and returns the new
		/// count. The count is not clamped and can go below zero. Returns 0 when the type or number
		/// is missing, which a caller cannot tell apart from a real count of 0. Example: a count of
		/// 3 with addValue -1 returns 2.
		/// </summary>
		public int ChangeCountByTypeAndNum(BY_MinerGoodsBase.MinerGoodsType type, int num, int addValue)
		{
			if (this.dic_Goods.ContainsKey(type))
			{
				List<BY_MinerGoodsBase> tempList = this.dic_Goods[type];
				if (tempList.Count > 0)
				{
					for (int i = 0; i < tempList.Count; i++)
					{
						if (tempList[i].m_GoodsNum == num)
						{
							tempList[i].m_GoodsCount += addValue;

							return tempList[i].m_GoodsCount;
						}
					}
				}
			}

			return 0;
		}

        /// <summary>
        /// 清除所有缓存数据
        /// </summary>
        public void CleanAllData()
        {
            // Afterwards this instance holds no dictionary, and GetInstance returns null until
            // self is set again.
            this.dic_Goods.Clear();
            this.dic_Goods = null; 
            self = null;
        }
	}

	/// <summary>
	/// Shared fields for any miner goods. A prop whose number is not in the prop table keeps these
	/// defaults: count 1 and empty strings.
	/// </summary>
	public class BY_MinerGoodsBase
	{
		private const string TAG = "BY_MinerGoodsBase ";

		public enum MinerGoodsType
		{
			MINER_GOODSTYPE_PROP = 0
		};

        public int m_GoodsNum;
		/// <summary>
		/// 0 is MINER_GOODSTYPE_PROP, the only member of MinerGoodsType.
		/// </summary>
		public MinerGoodsType m_GoodsType = 0;

		public string m_GoodsName = "";
		public string m_GoodsIcon = "";
		public string m_GoodsNote = "";
		public string m_MultinationalName = "";

		/// <summary>
		/// Default count of 1; callers that build goods from server data overwrite it.
		/// </summary>
		public int m_GoodsCount = 1;

		public BY_MinerGoodsBase()
		{
		}

		/// <summary>
		/// Factory for goods of the given type; returns null for any type other than the prop type.
		/// It is an instance method, so calling it needs an existing goods object.
		/// </summary>
		public BY_MinerGoodsBase CreateMinerGoods(MinerGoodsType goodsType, int goodsNum)
		{
			BY_MinerGoodsBase tempGoods = null;
			if (goodsType == MinerGoodsType.MINER_GOODSTYPE_PROP)
			{
				tempGoods = new BY_MinerPropGoods(goodsNum);
			}

			return tempGoods;
		}		
    }

    public class BY_MinerPropGoods : BY_MinerGoodsBase
    {
		private const string TAG = "BY_MinerProp ";

		public enum PropCycleType
		{
			CycleType_Global = 1,
			CycleType_TimeOrCount = 2,
			CycleType_Time = 3,
			CycleType_Count = 4
		};

		public enum PropUseType
		{
			USETYPE_ACTIVEUSE = 1,
			USETYPE_MEETUSE = 2,
			USETYPE_TAKEBACKUSE = 3,
			USETYPE_AUTOUSE = 4
		};

		public enum PropEffectType
		{
			EFFECTTYPE_GOLDHOOK = 1, //金钩 param 0:增加数量
			EFFECTTYPE_ADDTIME = 2, //加时 param 0:增加时间(秒)
            EFFECTTYPE_SIGHTGLASS = 3, //视镜
            EFFECTTYPE_FROZEN = 4, //冰冻
            EFFECTTYPE_QUICKBACK = 5, //急速收回
            EFFECTTYPE_BOMB = 6, //炸弹 param 0:爆炸范围,若为0则视为全屏	 param 1:鱼阵或大鱼(鱼阵为1,大鱼为2)
            EFFECTTYPE_BUNGEBEDSTRAWHERB = 7, //绑稻草

			EFFECTTYPE_SONAR = 101, //声纳
			EFFECTTYPE_PROTECTIVEBUBBLE = 102, //保护泡泡
			EFFECTTYPE_TORPEDO = 103, //鱼雷
            EFFECTTYPE_HANDSLOW = 105, //手迟

			EFFECTTYPE_TREASUREBOX = 201, //宝箱 param 0:打开后爆出来的内容 param 1:数量 param 2:概率 
            EFFECTTYPE_CLAWBACK = 202, //强力回收 param 0:回收倍数
            EFFECTTYPE_INKBALL = 203, //墨汁 param 0:附近大鱼减速比例(0~1)  param 1:控制时间(秒)  param 2:范围大小
            EFFECTTYPE_REDUCESPEED = 204 //疲劳喷雾  param 0:全屏鱼减速比例(0~1)  param 1:保持时间(秒) 
        };

		public PropCycleType LimitCycle; //LimitCycle
		public PropUseType m_UseType; //UseType
		public PropEffectType effectType;//EffectType
		/// <summary>
		/// One row of float parameters per effect entry. For a treasure box, RandomAward reads each
		/// row as [0] reward number, [1] amount and [2] weight.
		/// </summary>
		public float[][] m_GoodsEffect; //EffectParam
        public bool tempProp;//是否为临时的道具，临时的道具只能在杯具界面发射时候第一次发射时生效。
        public byte goldHandPierce;//针对黄金手的钻地次数

        /// <summary>
        /// 当播放物品从那边飞出来的动画时，一期道具为鱼身上掉落道具时，为true
        /// </summary>
        public bool isPlayFlyAni = false;
        /// <summary>
        /// 当播放自渐褪色动画时，在非扇形技能时判断使用
        /// </summary>
        public bool isPlayFadeOutAni = false;
		/// <summary>
		/// A number of 0 or below, or one missing from the prop table, leaves every field at its
		/// default, so m_GoodsNum stays 0 and m_GoodsEffect stays null. The missing case only logs.
		/// </summary>
		public BY_MinerPropGoods(int goodsNum)
		{
			if (goodsNum <= 0)
			{
				return;
			}

			MinerPropData tempData = BY_GoldenMinerData.GetPropDataByNum(goodsNum);

			if (tempData == null)
			{
				CPrint.printString("道具编号不存在 " + goodsNum);
				return;
			}

			SetGoodsData(tempData);
		}

		/// <summary>
		/// Always returns true. LimitCycle is cast from the row's integer without a range check.
		/// m_GoodsEffect refers to the same array as the table row, so editing it edits the table
		/// data.
		/// </summary>
		public bool SetGoodsData(MinerPropData propData)
		{
			m_GoodsType = MinerGoodsType.MINER_GOODSTYPE_PROP;
			m_GoodsNum = propData.num;
			m_GoodsName = propData.name;
			m_GoodsIcon = propData.icon;
			m_GoodsNote = propData.note;
			m_MultinationalName = propData.multinationalName;
			effectType = propData.effectType;
			LimitCycle = (PropCycleType)propData.LimitCycle;
			goldHandPierce = propData.goldHandPierce;

			this.m_UseType = propData.useType;

			m_GoodsEffect = propData.effectParam;

			return true;
		}
        /// <summary>
        /// 使用随机数产生虚拟物品
        /// </summary>
        /// <returns></returns>
        public Vector3 RandomAward(BY_GunsightBase gunBase)
        {
            Vector3 location = Vector3.zero;
            // Only a treasure-box prop that has effect data, with a gun given, yields an award;
            // otherwise Vector3.zero is returned.
            if (m_GoodsEffect != null && gunBase != null && this.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX)
            {
                // The weights are the third column of each row, truncated to int, so a weight of
                // 0.5 counts as 0.
                int randomValue = 0;
                for (int i = 0; i < m_GoodsEffect.Length; i++) 
                {
                      randomValue += (int)m_GoodsEffect[i][2];
                }
                // Picks a value in [0, total) and walks the running sum; the first row whose
                // cumulative weight exceeds the value wins. Example: weights 30 and 70 give a
                // total of 100, and a roll of 45 is not below 30 but is below 100, so the second
                // row is chosen. When every weight is 0, no row is chosen.
                int value = UnityEngine.Random.Range(0, randomValue);
                int temp = 0;
                for (int i = 0; i < m_GoodsEffect.Length; i++)
                {
                    temp += (int)m_GoodsEffect[i][2];
                    if (value < temp) //选中
                    {
                        // Reward numbers above 901 become prop goods and are placed in the active
                        // or auto-use prop panel, whose returned position becomes the result. Any
                        // other number goes to VirtualAward, and the result stays Vector3.zero.
                        if (m_GoodsEffect[i][0] > 901f)
                        {
                            BY_MinerPropGoods tempProp = new BY_MinerPropGoods((int)m_GoodsEffect[i][0]);
                            tempProp.m_GoodsCount = (int)m_GoodsEffect[i][1];
                            // Props with other use types are still reported to the gun, but they
                            // are added to no panel and give no position.
                            if (tempProp.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_ACTIVEUSE)
                            {
                                location = UI_RightActiveProp.AddActiveProp(tempProp);
                            }
                            else if (tempProp.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_AUTOUSE)
                            {
                                location = UI_OperationProp.AddMinerProp(tempProp, true);
                            }
                            gunBase.SetAwardType((int)m_GoodsEffect[i][0]);
                        }
                        else
                        {
                            UI_RightActiveProp.self.VirtualAward((int)m_GoodsEffect[i][0], (int)m_GoodsEffect[i][1], gunBase);
                        }
                        break;
                    }
                }
            }
            return location;
        }

		/// <summary>
		/// Returns the icon name from the prop table, or logs and returns an empty string when the
		/// number is unknown.
		/// </summary>
		public static string GetPropIconName(int propNum)
		{
			MinerPropData tempData = BY_GoldenMinerData.GetPropDataByNum(propNum);

			if (tempData == null)
			{
				CPrint.printString("道具编号不存在 " + propNum);
				return string.Empty;
			}

			return tempData.icon;
		}
    }

}
