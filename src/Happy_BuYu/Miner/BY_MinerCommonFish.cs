/*
 * Common fish type: both SetFishData overloads hand their data to the BY_MinerFishBase versions
 * and return true, adding no behaviour of their own.
 */
using UnityEngine;

namespace Happy_BuYu.Miner{
	/// <summary>
	/// 普通鱼
	/// </summary>
	public class BY_MinerCommonFish : BY_MinerFishBase {
		private const string TAG = "BY_MinerCommonFish ";

		public override bool SetFishData (MinerFishData fishData) {
			base.SetFishData(fishData);
			return true;
		}

		public override bool SetFishData (MinerDoubleFishData fishData, MinerDoubleFishPointData fishPointData) {
			base.SetFishData(fishData, fishPointData);
			return true;
		}
	}
}
