/*
 * Holds one player's id, name, head image URL, loaded head texture and running score; SetData
 * fills the first three from a string array and resets the score.
 */
namespace Happy_BuYu.Miner
{
	public class BY_MinerPlayerNode  {
		private int iScore;
		private string sName;
		private string sHeadUrl;
		private int iId;
		private UnityEngine.Texture tHead;
		
		public BY_MinerPlayerNode()
		{}
		public BY_MinerPlayerNode(string[] exArr)
		{
			SetData(exArr);
		}
		public void SetData(string[] exArr)
		{
			// Requires at least three elements, with a numeric first one; the score restarts at 0
			// on every call.
			iScore = 0;
			iId = int.Parse(exArr[0]);
			sName = exArr[1];
			sHeadUrl = exArr[2];
		}
		public void SetScore(int score)
		{
			iScore = score;
		}
		public void SetTexHead(UnityEngine.Texture tex)
		{
			tHead = tex;
		}
		public void AddScore(int addScore)
		{
			iScore += addScore;
		}
		
		//GetInfo
		public int GetPlayerId()
		{
			return iId;
		}
		public int GetScore()
		{
			return iScore;
		}
		public string GetName()
		{
			return sName;
		}
		public string GetHeadUrl()
		{
			return sHeadUrl;
		}
		public UnityEngine.Texture GetTexHead()
		{
			return tHead;
		}
	}
}
