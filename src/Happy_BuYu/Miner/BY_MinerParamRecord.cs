/*
 * Collects one round's gameplay statistics in a single shared instance and turns them into a
 * JSON-style string for the server. During play, callers set the start time and call
 * SetGamePauseStartTime then AddGamePausePointOfTime for each pause. They also report extreme
 * speeds and hook length through the Set methods and add counters through DicAddCount or
 * DicAddExist. A send method then adds its fixed and computed entries, builds the string and
 * empties dic_GameParam, and ClearData resets timers, pause lists and the minimum speed for the
 * next round.
 */
using System.Collections.Generic;
namespace Happy_BuYu.Miner
{
	public class BY_MinerParamRecord
	{
		#region SinglePattern
		private const string TAG = "BY_MinerParamRecord ";
		private static BY_MinerParamRecord m_Instance;
		
		public static BY_MinerParamRecord Instance
		{
			get{
				return m_Instance;
			}
		}
		/// <summary>
		/// Creates the instance on first call; Instance stays null until then, and after
		/// ReleaseInstance the next call builds a fresh one with empty collections.
		/// </summary>
		public static BY_MinerParamRecord CreateInstance()
		{
			if(m_Instance == null)
			{
				m_Instance = new BY_MinerParamRecord();
			}
			return m_Instance;
		}
		public static void ReleaseInstance()
		{
			if(m_Instance != null)
			{
				m_Instance = null;
			}
		}
		#endregion
		
		private long lGameStartTime;
		private long lGamePauseStartTime;
		private long lGamePauseEndTime;
		
		private float graspMinSpeed ;
		private float quickBackGraspMaxSpeed;
		private float hookFlyLen ;
		//key:数据key，value：数据信息
		private Dictionary<string,object> dic_GameParam = new Dictionary<string,object>();
		//暂停的时间点记录
		private List<int> list_GamePausePointOfTime = new List<int>();
		//暂停时间段记录，统计距离上次游戏暂停结束
		private List<int> list_GamePauseTimeInterval = new List<int>();
		
		
		public void ClearData()
		{
			list_GamePausePointOfTime.Clear();
			list_GamePauseTimeInterval.Clear();
			dic_GameParam.Clear();
			lGameStartTime = 0;
			lGamePauseStartTime = 0;
			lGamePauseEndTime = 0;
			// Starts the running minimum at the base grasp speed, so SetgraspMinSpeed only records
			// speeds lower than it.
			graspMinSpeed = BY_GoldenMinerData.graspSpeed;
		}
		//classic : 经典模式参数记录
		public string GetSendServerParam_Classic()
		{
			dic_GameParam.Add("1", Sdk.Tools.UnityTimeToJavaTime(Sdk.Tools.GetTime_Local()));
			// Elapsed time since SetGameStartTime, divided by 1000 with long division.
			dic_GameParam.Add("9", (Sdk.Tools.GetTime_Local() - lGameStartTime)/1000);
			dic_GameParam.Add("11", GetAccumulativePauseTime(true));
			dic_GameParam.Add("12", GetAccumulativePauseTime(false));
			// Keys 13 and 14 carry the pause lists as quoted comma-joined strings, e.g. durations
			// [3,5] become "3,5" with the quotes included.
			dic_GameParam.Add("13", "\"" + GetStrByIntList(list_GamePausePointOfTime) + "\"");
			dic_GameParam.Add("14", "\"" + GetStrByIntList(list_GamePauseTimeInterval) + "\"");
			dic_GameParam.Add("15", BY_GoldenMinerData.dragSpeed);
			dic_GameParam.Add("16", hookFlyLen);
			dic_GameParam.Add("17", BY_GoldenMinerData.graspSpeed);
			dic_GameParam.Add("18", graspMinSpeed);
			dic_GameParam.Add("31", 0);
			dic_GameParam.Add("38", 0);
			dic_GameParam.Add("41", 0);
			dic_GameParam.Add("43",  1);
			dic_GameParam.Add("45", 0);
			dic_GameParam.Add("47", quickBackGraspMaxSpeed);
			dic_GameParam.Add("48", 0);
			dic_GameParam.Add("50", 0);
			// The current level's first pass-limit type picks column 0 or column 1 of each prop's
			// first effectParam row; any value other than 1 uses column 1.
			if(UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0] == 1)
			{
				dic_GameParam.Add("32", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK).effectParam[0][0]);
				dic_GameParam.Add("39", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][0]);
				dic_GameParam.Add("42", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][0]);
				dic_GameParam.Add("51", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][0]);
			}
			else
			{
				dic_GameParam.Add("32", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_GOLDHOOK).effectParam[0][1]);
				dic_GameParam.Add("39", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][1]);
				dic_GameParam.Add("42", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][1]);
				dic_GameParam.Add("51", BY_GoldenMinerData.GetPropDataByNum(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME).effectParam[0][1]);
			}
			// Key 52 keeps a value recorded during the round and falls back to 0 only when none
			// was added.
			if(!dic_GameParam.ContainsKey("52"))
			{
				dic_GameParam.Add("52", 0);
			}
			
			
			string str ="{";
			foreach(KeyValuePair<string,object> kv in dic_GameParam)
			{
				// While the string is still exactly "{", the pair is the first and gets no leading
				// comma; values are written in their default string form, so numbers appear
				// unquoted, e.g. {"9":42,"11":3}.
				if(str.Equals("{"))
				{
					str += "\"" + kv.Key + "\":" + kv.Value;
				}else
				{
					str +=",\"" + kv.Key + "\":" + kv.Value;
				}
			}
			
			str += "}";
			CPrint.printString(str);
			// Emptying the dictionary lets the next call Add the same keys again without a
			// duplicate-key exception and starts the next round's counters from nothing.
			dic_GameParam.Clear();
			return str;
		}
		//doublePlayer : 双人模式参数记录
		public string GetSendServerParam_Double()
		{
			
			dic_GameParam.Add("15", BY_GoldenMinerData.dragSpeed);
			dic_GameParam.Add("16", hookFlyLen);
			dic_GameParam.Add("17", BY_GoldenMinerData.graspSpeed);
			dic_GameParam.Add("18", graspMinSpeed);
			
			
			string str ="{";
			foreach(KeyValuePair<string,object> kv in dic_GameParam)
			{
				// Keys are parsed as int, so every key present must be numeric; only keys up to 29
				// are written, and larger ones are dropped from the output but still cleared
				// below.
				if(int.Parse(kv.Key) <= 29)
				{
					if(str.Equals("{"))
					{
						str += "\"" + kv.Key + "\":" + kv.Value;
					}else
					{
						str +=",\"" + kv.Key + "\":" + kv.Value;
					}
				}
			}
			
			str += "}";
			CPrint.printError(str);
			dic_GameParam.Clear();
			return str;
		}
		/// <summary>
		/// 数据记录首先查看key是否已有key_value，有的话累加value到key_执行的value上去；按照key记录数据信息
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void DicAddCount(string key , object value)
		{
			if(dic_GameParam.ContainsKey(key))
			{
				// Both the stored and the incoming value are unboxed as int, so counters must be
				// added as int; adding 2 and then 3 under one key stores 5.
				int count = (int)dic_GameParam[key] + (int)value;
				dic_GameParam[key] = count;
			}else
			{
				dic_GameParam.Add(key , value);
			}
		}
		/// <summary>
		/// 数据记录首先查看key是否已有key_value如果有，不覆盖原有的value值；如果没有则记录key和value值；按照key值记录数据信息
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void DicAddExist(string key , object value)
		{
			// The first value recorded for a key wins and later calls leave it unchanged.
			if(!dic_GameParam.ContainsKey(key))
			{
				dic_GameParam.Add(key , value);
			}
		}
		
		public void SetGameStartTime(long time)
		{
			lGameStartTime = time;
		}
		
		public void SetGamePauseStartTime(long time)
		{
			lGamePauseStartTime = time;
			// Records the gap between the previous pause's end and now, cast to int and divided by
			// 1000; the first pause of a round stores 0 because lGamePauseEndTime is still 0.
			// Example: last end 10000 and now 25000 give 15.
			int tempPauseTimeInterval = 0;
			if(lGamePauseEndTime != 0)
			{
				tempPauseTimeInterval = (int)(Sdk.Tools.GetTime_Local() - lGamePauseEndTime) / 1000;
			}
			list_GamePauseTimeInterval.Add(tempPauseTimeInterval);
		}
		
		public void SetgraspMinSpeed(float speed)
		{
			// Keeps the lowest speed reported since ClearData.
			if(graspMinSpeed > speed)
			{
				graspMinSpeed = speed;
			}
		}
		public void SetQuickBackGraspMaxSpeed(float speed)
		{
			// Keeps the highest speed reported, starting from the field's default of 0;
			// SetHookFlyLen below tracks its maximum the same way.
			if(quickBackGraspMaxSpeed < speed)
			{
				quickBackGraspMaxSpeed = speed;
			}
		}
		public void SetHookFlyLen(float len)
		{
			if(hookFlyLen < len)
			{
				hookFlyLen = len;
			}
		}
		
		public string GetStrByIntList(List<int> list)
		{
			// Joins the values with commas and no spaces; an empty list gives an empty string.
			string str = string.Empty;
			for(int i=0;i<list.Count;i++)
			{
				if(i==0)
				{
					str += list[i];
				}else{
					str += "," + list[i];
				}
			}
			return str;
		}
		public int GetAccumulativePauseTime(bool isPositive)
		{
			int result = 0;
			int tempRes = 0;
			// Sums the recorded pause durations; with isPositive false each term is negated, so
			// durations 3 and 5 give 8 or -8.
			for(int i=0;i<list_GamePausePointOfTime.Count;i++)
			{
				if(isPositive)
				{
					tempRes = list_GamePausePointOfTime[i];
				}else{
					tempRes = -list_GamePausePointOfTime[i];
				}
				result += tempRes;
			}
			return result;
		}
		public void AddGamePausePointOfTime(long pauseEndTime)
		{
			lGamePauseEndTime = pauseEndTime;
			// Belongs with the SetGamePauseStartTime call for the same pause: it stores the end
			// time for the next interval and appends (end - start) / 1000, so 20000 to 23000 gives
			// 3.
			list_GamePausePointOfTime.Add((int)(pauseEndTime - lGamePauseStartTime)/1000);
		}
	}
}
