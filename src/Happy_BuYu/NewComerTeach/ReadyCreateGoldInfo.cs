/*
 * Holds one queued gold coin's spawn settings (type, parent, local position, time); Init refills
 * them so pooled instances can be reused.
 */
namespace Happy_BuYu.NewComerTeach 
{
	//施工中的战斗，战斗引导
	public class ReadyCreateGoldInfo
	{
		public int iGoldType;
		public UnityEngine.GameObject parent;
		public UnityEngine.Vector3 pos;
		public float time;

		public ReadyCreateGoldInfo()
		{
		}
		
		
		public void Init (int iGoldType, UnityEngine.GameObject parent, UnityEngine.Vector3 pos, float time)
		{
			this.iGoldType = iGoldType;
			this.parent = parent;
			this.pos = pos;
			this.time = time;
		}
	}
}
