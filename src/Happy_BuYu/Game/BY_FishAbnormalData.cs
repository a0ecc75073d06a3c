/*
 * Holds size and radius constants for three tiers of electric fish, plus a shared table that maps
 * fish type numbers to the tint used when a fish is frozen. Constructing any instance fills that
 * static table through InitIceColor, and GetIceColor then scans it. Before any instance exists the
 * table is empty, so the lookup returns its fallback tint for every type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 鱼异常数据类
	/// </summary>
	public class BY_FishAbnormalData
	{
		public BY_FishAbnormalData()
		{
			InitIceColor();
		}

		/// <summary>
		/// Each tier gives a minimum size, a maximum size and a radius, and the radius grows with
		/// the tier: 0.3 for small, 0.4 for middle and 0.6 for big.
		/// </summary>
		public const float ELECTRIC_BIG_SIZE_MIN = 0.7f;		//大电鱼
		public const float ELECTRIC_BIG_SIZE_MAX = 1.0f;
		public const float ELECTRIC_BIG_RADIUS = 0.6f;

		public const float ELECTRIC_NORMAL_SIZE_MIN = 0.6f;		//中电鱼
		public const float ELECTRIC_NORMAL_SIZE_MAX = 1.0f;
		public const float ELECTRIC_NORMAL_RADIUS = 0.4f;

		public const float ELECTRIC_SMALL_SIZE_MIN = 0.3f;		//小电鱼
		public const float ELECTRIC_SMALL_SIZE_MAX = 0.7f;
		public const float ELECTRIC_SMALL_RADIUS = 0.3f;

		//冰冻鱼 颜色
		private static Dictionary<List<int>, Color> m_dicIceFishColor = new Dictionary<List<int>, Color>();
		
		/// <summary>
		/// Walks the groups and returns the tint of the first group whose list holds the type; for
		/// example, type 27 sits with 6 and yields (0.067, 0.345, 0.898, 1). The scan is linear
		/// because the keys are list instances, which the dictionary compares by reference, so a
		/// type cannot be looked up as a key.
		/// </summary>
		public static Color GetIceColor(int iFishType)
		{
			//比较耗
			foreach (var item in m_dicIceFishColor)
			{
				if (item.Key.Contains(iFishType))
				{
					return item.Value;
				}
			}
			
			// Types in no group, such as 2, fall through to the same tint as types 0 and 14.
			return new Color(0.06666667f, 0.827451f, 0.8980392f, 1.0f);
		}

		void InitIceColor()
		{
			List<int> eachFishType=null ;
			// A fresh list is needed for each group, because each list object becomes its own key;
			// refilling one shared list would overwrite the previous group's entry.
			eachFishType=new List<int>();
			eachFishType.Add(0);		//小黄鱼
			eachFishType.Add(14);		//钻石小黄鱼
			m_dicIceFishColor[eachFishType] = new Color(0.06666667f, 0.827451f, 0.8980392f, 1.0f);

			eachFishType=new List<int>();
			eachFishType.Add(6);		//白鲸
			eachFishType.Add(27);		//钻石白鲸
			m_dicIceFishColor[eachFishType] = new Color(0.06666667f, 0.34509805f, 0.8980392f, 1.0f);

			eachFishType=new List<int>();
			eachFishType.Add(1);		//雨燕
			eachFishType.Add(8);		//神仙
			eachFishType.Add(10);		//黄金蟹
			eachFishType.Add(16);		//小丑鱼
			eachFishType.Add(22);		//小企鹅
			eachFishType.Add(40);		//钻石小企鹅
			eachFishType.Add(63);		//史小坑
			m_dicIceFishColor[eachFishType] = new Color(0.0f, 0.2549019810f, 1.0f, 1.0f);

			eachFishType=new List<int>();
			eachFishType.Add(3);		//章鱼
			eachFishType.Add(4);		//蝠鱼
			eachFishType.Add(5);		//死神
			eachFishType.Add(12);		//金鲨
			eachFishType.Add(19);		//老虎
			eachFishType.Add(21);		//龙龟
			eachFishType.Add(24);		//火凤凰
			eachFishType.Add(26);		//麒麟
			eachFishType.Add(42);		//钻石金狮
			eachFishType.Add(46);		//各种钻石鱼
			m_dicIceFishColor[eachFishType] = new Color(0.06666667f, 0.20784314f, 0.8980392f, 1.0f);

			eachFishType=new List<int>();
			eachFishType.Add(7);		//火箭鱼
			eachFishType.Add(9);		//海豚
			eachFishType.Add(11);		//蓝巨鲸
			eachFishType.Add(20);		//蓝鲨
			eachFishType.Add(23);		//黑鲨
			eachFishType.Add(25);		//蓝金龟
			eachFishType.Add(30);		//黑炸弹
			eachFishType.Add(36);		//鲸鱼炸弹
			eachFishType.Add(44);		//钻石极光
            eachFishType.Add(45);		//钻石蓝猪
			eachFishType.Add(49);		//钻石WIN5
            m_dicIceFishColor[eachFishType] = new Color(0.0f, 0.33333334f, 0.5019608f, 1.0f);

			eachFishType=new List<int>();
			eachFishType.Add(28);		//钻炸弹
			eachFishType.Add(38);		//钻石火炸弹
			eachFishType.Add(41);		//钻石冰炸弹
            eachFishType.Add(47);		//钻石神炸弹
            m_dicIceFishColor[eachFishType] = new Color(0.08627451f, 0.53333336f, 0.9098039f, 1.0f);
		}
	}//BY_FishAbnormalData 结束
}//namespace Happy_BuYu.Game 结束
