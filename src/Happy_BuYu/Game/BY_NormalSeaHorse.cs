/*
 * Plain swimming fish that stores its body's local position in lastMove after each base update.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_NormalSeaHorse : BY_FishBase
	{
		private Vector3 lastMove = Vector3.zero;

		public BY_NormalSeaHorse() 
			: base()
		{
			
		}
		
		protected override void NormalUpdate()
		{
			base.NormalUpdate();
			lastMove = m_pFishBodyInfo.transform.localPosition;
		}
	}
}
