/*
 * Playback record for fish animated by a Unity Animation component.
 */
namespace Happy_BuYu.Game
{
	public class AO_FishAnimation
	{
		public AO_Fish fish;
		public bool m_bStop;
		public string m_curAnimName = string.Empty;
		public float m_fSpeed = 0.5f;
	}
}
