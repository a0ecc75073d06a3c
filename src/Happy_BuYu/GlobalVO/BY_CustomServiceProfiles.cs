/*
 * Keeps the customer-service daily hours and holiday dates taken from game data, and tells whether
 * the present local time is a service time. ParseConfig must run before IsWorkTime, which parses
 * the stored strings again on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;

namespace Happy_BuYu.GlobalVO
{
    //客服配置类
	public class BY_CustomServiceProfiles
	{
		public static string m_szWorkdayStart;						//每日开始时段
		public static string m_szWorkdayEnd;						//每日结束时段

		public static List<string> m_listHoliday = new List<string>(); 				//节假日配置数组

		//读取配置文件----资源加载完成后再读资源管理并解析
		public static bool ParseConfig (BY_ConfGameData data)
		{
			// Takes the data's list by reference, so later edits to that list show up here too.
			BY_CustomServiceProfiles.m_listHoliday = data.m_listHoliday;
			m_szWorkdayStart = data.m_szWorkdayStart;
			m_szWorkdayEnd = data.m_szWorkdayEnd;
			return true;
		}
		public static bool IsWorkTime()
		{
			// A time-only string parses onto today's date, so the check below compares times of
			// day; unparsable text makes Convert throw.
			DateTime workStart = Convert.ToDateTime(m_szWorkdayStart);
			DateTime workEnd = Convert.ToDateTime(m_szWorkdayEnd);

			//当前不是每日工作时间段
			if(DateTime.Now < workStart || DateTime.Now > workEnd)
			{
				return false;
			}

			//周六和周日不是工作日
			if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
			{
				return false;
			}

			//节假日
			string szTime  = string.Format("{0:yyyy/MM/dd}",DateTime.Now);
			Debug.Log(szTime);
			for(int i = 0; i<m_listHoliday.Count; i++)
			{
				if(szTime.Equals(m_listHoliday[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	}
}
