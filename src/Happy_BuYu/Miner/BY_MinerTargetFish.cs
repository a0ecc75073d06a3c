/*
 * Holds one target entry: its id, number, head code, target type, total count needed, count
 * reached so far and a flag for playing the count animation; every property reads and writes its
 * backing field directly.
 */
using UnityEngine;
using Sdk;

namespace Happy_BuYu.Miner
{
	public class BY_MinerTargetFish
	{
		private const string TAG = "BY_MinerTargetFish ";

		private int id;
		private int number;
		private string headCode;
		private int targetType;
		private int targetTotalCount;
		private int haveTargetCount;
		private bool isPlayCountAni;

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public int Number
		{
			get
			{
				return number;
			}

			set
			{
				number = value;
			}
		}

		public string HeadCode
		{
			get
			{
				return headCode;
			}

			set
			{
				headCode = value;
			}
		}

		public int TargetType
		{
			get
			{
				return targetType;
			}

			set
			{
				targetType = value;
			}
		}

		public int TargetTotalCount
		{
			get
			{
				return targetTotalCount;
			}

			set
			{
				targetTotalCount = value;
			}
		}

		/// <summary>
		/// Not tied to TargetTotalCount; nothing here stops it from going above the total.
		/// </summary>
		public int HaveTargetCount
		{
			get
			{
				return haveTargetCount;
			}

			set
			{
				haveTargetCount = value;
			}
		}

		public bool IsPlayCountAni
		{
			get
			{
				return isPlayCountAni;
			}

			set
			{
				isPlayCountAni = value;
			}
		}
	}
}
