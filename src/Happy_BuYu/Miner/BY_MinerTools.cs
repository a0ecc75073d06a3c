/*
 * Static helpers for NGUI click wiring, for reparenting a transform with a local position and
 * scale, and for formatting seconds as a clock string.
 */
using UnityEngine;
using System.Timers;

namespace Happy_BuYu.Miner
{
	public class BY_MinerTools
	{
		private const string TAG = "BY_MinerTools";
		/// <summary>
		/// 添加点击事件
		/// </summary>
		/// <param name="gameObject">游戏对象</param>
		/// <param name="onClick">回调方法</param>
		public static void AddClick(GameObject gameObject, UIEventListener.VoidDelegate onClick)
		{
			if (gameObject.GetComponent<UIEventListener>() == null)
				gameObject.AddComponent<UIEventListener>();
			// Assigns rather than adds the handler, so any earlier onClick on this object is
			// replaced.
			UIEventListener.Get(gameObject).onClick = onClick;
		}
		
		public static void TransformReset(Transform transTarget , Transform parent , Vector3 pos , Vector3 scl)
		{
			if(transTarget == null){
				return;
			}
			transTarget.parent  = parent;
			transTarget.localPosition = pos;
			transTarget.localScale = scl;
		}
		public static string SecondToMinuteColonSecond(int second)
		{
			// Pads each part to two digits and does not cap minutes, so 125 gives "02:05" and 3725
			// gives "62:05".
			int minute = second/60;
			int sec = second % 60;
			string temp_minute = string.Empty;
			string temp_sec = string.Empty;
			if(minute < 10)
			{
				temp_minute = "0" + minute;
			}else{
				temp_minute = minute.ToString();
			}
			
			if(sec < 10)
			{
				temp_sec = "0" + sec;
			}else{
				temp_sec = sec.ToString();
			}
			return temp_minute + ":" + temp_sec;
		}
	}
}
