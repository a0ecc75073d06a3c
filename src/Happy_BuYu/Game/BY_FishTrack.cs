/*
 * Wraps one fish movement track. Reset looks up the point list for a track ID and big-fish flag
 * through FishTrackUtil, and the two getters then read that cached list.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Login;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_FishTrack
    {
        public enum TrackType
        {
            TRACK_UNKNOW=0,
            TRACK_BIG,
            TRACK_SMALL,
            TRACK_SPECIAL,
            TRACK_GRAMPUS
        }

        public BY_FishTrack()
        {
        }

        public void Reset(int iTrackID, bool bBigFish)
        {
            m_iTrackID = iTrackID;
            m_bBigFish = bBigFish;
            // The returned type doubles as a validity flag. TRACK_UNKNOW, which is also the value
            // before any Reset, makes GetTrackPointSize return 0 and GetIndexTrackPoint return
            // false.
            m_trackType = FishTrackUtil.GetTrackInfoByID(m_iTrackID, m_bBigFish,ref m_vecTrackInfo);

        }

        public int GetTrackID()
        {
            return m_iTrackID;
        }

        public int GetTrackPointSize()
        {
            if (m_trackType == TrackType.TRACK_UNKNOW)
            {
                return 0;
            }
            return m_vecTrackInfo.vTrackPoint.Count;
        }

        public bool GetIndexTrackPoint(int iIndex, ref float fX, ref float fY, ref float fZ, ref float fAngleX, ref float fAngleY, ref float fAngleZ, ref int animation)
        {
            if (m_trackType == TrackType.TRACK_UNKNOW)
            {
                return false;
            }

            // An out-of-range index returns false and leaves every ref argument unchanged, so
            // callers must check the result before using them.
            if (iIndex >= m_vecTrackInfo.vTrackPoint.Count || iIndex < 0)
            {
                return false;
            }

            // Copies all seven values of the single point at iIndex.
            fX = m_vecTrackInfo.vTrackPoint[iIndex].iX;
            fY = m_vecTrackInfo.vTrackPoint[iIndex].iY;
            fZ = m_vecTrackInfo.vTrackPoint[iIndex].iZ;
            fAngleX = m_vecTrackInfo.vTrackPoint[iIndex].eulerAngleX;
            fAngleY = m_vecTrackInfo.vTrackPoint[iIndex].eulerAngleY;
            fAngleZ = m_vecTrackInfo.vTrackPoint[iIndex].eulerAngleZ;
            animation = m_vecTrackInfo.vTrackPoint[iIndex].animation;

            return true;
        }

        private int m_iTrackID;
        private bool m_bBigFish;
        private TrackType m_trackType;
        private VectorTrackInfo m_vecTrackInfo = new VectorTrackInfo();
    }
}
