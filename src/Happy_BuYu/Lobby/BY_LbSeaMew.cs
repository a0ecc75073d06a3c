/*
 * Flies lobby seagulls along prerecorded tracks drawn from a shared static pool. SeamewTrackManage
 * keeps unused and used track lists. LoadAllTrackData or SetData fills the pool,
 * GetFreeSeamewTrack lends a random unused track, and FreeUseTrack returns it by ID. A BY_LbSeaMew
 * is built from a lent track, is stepped one frame per UpdateSeamew call and reports completion
 * through m_bFinished. DestroySeamew then removes its object and hands the track back.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class BY_LbSeaMew
    {
        /// <summary>
        /// This becomes true at construction when the track is missing or empty, or once the frames
        /// run out. It is never reset.
        /// </summary>
        public bool m_bFinished = false;

        GameObject m_goSeaMew;
        private BossAppearTrack m_track;
        /// <summary>
        /// This is the index of the last applied frame. The constructor places the bird at frame 0.
        /// </summary>
        private int m_iTrackFrame = 0;

        public BY_LbSeaMew(GameObject parent, BossAppearTrack track)
        {
            // A null or empty track, such as GetFreeSeamewTrack returning null from an empty pool,
            // yields a finished seagull with no object and no track, so update and destroy do
            // nothing.
            if (track == null || track.lisPostion.Count <= 0)
            {
                Debug.LogError("GetFreeSeamewTrack NULL");
                m_bFinished = true;
            }
            else
            {
                m_track = track;

                m_goSeaMew = GameObject.Instantiate(AssetUtil.GetAsset("NewLobby/seamew/seamew")) as GameObject;
                m_goSeaMew.transform.parent = parent.transform;
                m_goSeaMew.transform.localScale = Vector3.one;
                m_goSeaMew.transform.localPosition = track.lisPostion[0];
                // Rotations are indexed in step with positions, so lisRotation needs at least as
                // many entries as lisPostion.
                m_goSeaMew.transform.eulerAngles = track.lisRotation[0];

                m_goSeaMew.SetActive(true);
            }
        }

        public void UpdateSeamew()
        {
            // The counter rises before the bounds check, so the first update shows frame 1. With 3
            // positions, updates 1 and 2 move the bird and update 3 marks it finished and hides
            // it.
            m_iTrackFrame++;
            if (m_bFinished == false && m_track != null && m_goSeaMew != null && m_iTrackFrame < m_track.lisPostion.Count)
            {
                m_goSeaMew.transform.position = m_track.lisPostion[m_iTrackFrame];
                m_goSeaMew.transform.eulerAngles = m_track.lisRotation[m_iTrackFrame];
            }
            else
            {
                m_bFinished = true;

                // The object is only deactivated here. It stays alive until DestroySeamew.
                if (m_goSeaMew != null && m_goSeaMew.activeSelf == true)
                {
                    m_goSeaMew.SetActive(false);
                }
            }
        }

        public void DestroySeamew()
        {
            if (m_goSeaMew != null)
            {
                GameObject.Destroy(m_goSeaMew);
                m_goSeaMew = null;
            }
            if (m_track != null)
            {
                // Once m_track is cleared, a second DestroySeamew call cannot return the same
                // track twice.
                SeamewTrackManage.FreeUseTrack(m_track.iTrackID);
                m_track = null;
            }
        }
    }

    //管理海鸥轨迹
    public class SeamewTrackManage
    {
        //第一个从表格读取的数据,真正是用的数据
        public static List<BossAppearTrack> m_lisUnusedTrack = new List<BossAppearTrack>();
        //调用过的数据
        public static List<BossAppearTrack> m_lisUsedTrack = new List<BossAppearTrack>();

        //随机获取没有使用的轨迹
        public static BossAppearTrack GetFreeSeamewTrack()
        {
            BossAppearTrack track = null;
            if (m_lisUnusedTrack.Count > 0)
            {
                // Random.Range with ints excludes the maximum, so the index is always within the
                // list.
                int rand = Random.Range(0, m_lisUnusedTrack.Count);
                track = m_lisUnusedTrack[rand];

                m_lisUsedTrack.Add(m_lisUnusedTrack[rand]);
                m_lisUnusedTrack.RemoveAt(rand);
            }

            return track;
        }

        //使用后释放轨迹
        public static void FreeUseTrack(int iTrackID)
        {
            // Only the first used track with this ID moves back. Unknown IDs are ignored.
            for (int i = 0; i < m_lisUsedTrack.Count; i++)
            {
                if (m_lisUsedTrack[i].iTrackID == iTrackID)
                {
                    m_lisUnusedTrack.Add(m_lisUsedTrack[i]);
                    m_lisUsedTrack.RemoveAt(i);
                    break;
                }
            }
        }

        public static void SetData(ref BossAppearanceData trackData)
        {
            // Tracks lent out before this call end up in neither list, so freeing them later finds
            // nothing.
            m_lisUnusedTrack.Clear();
            m_lisUsedTrack.Clear();
            m_lisUnusedTrack = trackData.lisBossAppearAni;
        }

        public static void LoadAllTrackData()
        {
            // The pool counts as loaded while any unused track remains.
            if (m_lisUnusedTrack.Count > 0)
            {
                return;
            }
            Object trackAsset = AssetUtil.GetAsset("NewLobby/seamew/seamew_track");
            // If the asset is missing, the pool stays as it was.
            if (trackAsset == null)
            {
                return;
            }
            BossAppearanceData trackData = trackAsset as BossAppearanceData;
            m_lisUsedTrack.Clear();
            m_lisUnusedTrack = trackData.lisBossAppearAni;
        }
    }
}
