/*
 * Per-fish playback state for vertex (mesh) animations, advanced by AO_FishAnimManage on fixed 20
 * ms ticks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
	public class AO_FishAnimInfo
	{
		public AO_Fish fish;
		public int m_iUpdateCount;
		public int m_curAnimNameIndex;
		public int m_curAnimIndex;
		public bool m_bStop;
		public MeshFilter m_mesh;
		public string m_curAnimName = string.Empty;
		/// <summary>
		/// Ticks per mesh frame for the current animation; m_lisAnimInteral holds the same value
		/// for each animation name index.
		/// </summary>
		public int m_curAnimInteral = 1;
		public List<int> m_lisAnimInteral = new List<int>();
	}
}
