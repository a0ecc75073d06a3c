using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.Data
{
    /// <summary>
    /// 鱼轨迹数据资源(Game/speUse/track): the tracks a fish follows, one point a frame (50 ms), each a
    /// position in the fish layer and the body's Euler angles there, as BY_FishTrack reads them.
    /// Track i has m_lisPointNum[i] points, taken in order from the point lists.
    /// </summary>
    public class BY_FishTrackData : ScriptableObject
    {
        public const int TRACK_BIG = 1;
        public const int TRACK_SMALL = 2;
        public const int TRACK_GRAMPUS = 3;

        public List<int> m_lisTrackID = new List<int>();
        public List<int> m_lisTrackKind = new List<int>();      // TRACK_BIG / TRACK_SMALL / TRACK_GRAMPUS
        public List<int> m_lisPointNum = new List<int>();

        public List<float> m_lisX = new List<float>();
        public List<float> m_lisY = new List<float>();
        public List<float> m_lisZ = new List<float>();
        public List<float> m_lisAngleX = new List<float>();
        public List<float> m_lisAngleY = new List<float>();
        public List<float> m_lisAngleZ = new List<float>();

        /// <summary>
        /// Fills the three tables with the tracks of their kind; a track id already there is
        /// replaced.
        /// </summary>
        public void Decompression(ref Dictionary<int, VectorTrackInfo> big, ref Dictionary<int, VectorTrackInfo> small, ref Dictionary<int, VectorTrackInfo> grampus)
        {
            int iPoint = 0;
            for (int i = 0; i < m_lisTrackID.Count; i++)
            {
                VectorTrackInfo info = new VectorTrackInfo();
                for (int j = 0; j < m_lisPointNum[i]; j++, iPoint++)
                {
                    TrackPointDef point = new TrackPointDef();
                    point.iX = m_lisX[iPoint];
                    point.iY = m_lisY[iPoint];
                    point.iZ = m_lisZ[iPoint];
                    point.eulerAngleX = m_lisAngleX[iPoint];
                    point.eulerAngleY = m_lisAngleY[iPoint];
                    point.eulerAngleZ = m_lisAngleZ[iPoint];
                    info.vTrackPoint.Add(point);
                }
                Dictionary<int, VectorTrackInfo> table = m_lisTrackKind[i] == TRACK_SMALL ? small : m_lisTrackKind[i] == TRACK_GRAMPUS ? grampus : big;
                table[m_lisTrackID[i]] = info;
            }
        }
    }
}
