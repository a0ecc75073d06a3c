/*
 * Plays back one fish script frame by frame. Reset looks up the script's frame entries by ID and
 * sets the starting frame. Each GetNextFrame call then advances one frame and returns the entries
 * that start on it. IfScriptOver compares the counter with the last frame any track in the script
 * reaches. Reset must run before the other calls.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    //一个解析后的脚本数据
    public class BY_FishScript
    {
        private int m_iNowFrameIndex;   //当前帧数
        private int m_iNowActIndex;     //当前脚本索引
        private int m_iScriptID;        //当前脚本
        private List<ScriptFrameDef> m_lisScriptFrame;  //脚本中的所有帧

        public BY_FishScript()
        {            
        }

        //重置这个脚本
        public bool Reset(int iScriptID, int iNowFrameIndex)
        {
            // Returns false, leaving the frame list null, when FishScriptUtil has no frames for
            // the ID.
            m_iScriptID = iScriptID;
            m_iNowFrameIndex = iNowFrameIndex;		//当前渲染到那一帧了
            m_iNowActIndex = 0;     //当前脚本索引到哪一行

            m_lisScriptFrame = FishScriptUtil.GetScriptInfoByID(m_iScriptID);
            if (m_lisScriptFrame == null)
            {
                Debug.Log(string.Format("FishScript set not have this scriptID[{0}]", m_iScriptID));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The counter is advanced before matching, so after Reset(id, 0) the first call looks for
        /// iActFrame 1. The caller's list is cleared first, and true means at least one entry
        /// matched.
        /// </summary>
        public bool GetNextFrame(List<ScriptFrameDef> vecScript)
        {
            vecScript.Clear();
            if (m_lisScriptFrame == null || m_lisScriptFrame.Count <= 0)
            {
                return false;
            }
          
            m_iNowFrameIndex++;
            for (int i = m_iNowActIndex; i < m_lisScriptFrame.Count; i++)
            {
                if (m_lisScriptFrame[i].iActFrameIndex == m_iNowFrameIndex)
                {
                    vecScript.Add(m_lisScriptFrame[i]);
                }            
            }
            if (vecScript.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断要不要删除这条鱼
        /// </summary>
        public bool IfScriptOver()
        {
            // An empty script counts as finished at once.
            if (m_lisScriptFrame.Count <= 0)
            {
                return true;
            }
            if (m_iNowFrameIndex >= GetLastFrame())
            {
                return true;
            }
            return false;
        }
        public int GetNowFrameIndex()
        {
            return m_iNowFrameIndex;
        }
        public int GetScriptID()
        {
            return m_iScriptID;
        }

        /// <summary>
        /// Returns the latest frame any entry reaches, which is its start frame plus its track's
        /// point count. For example, an entry at frame 30 on a 200-point track ends at 230. Entries
        /// whose track comes back TRACK_UNKNOW are left out.
        /// </summary>
        private int GetLastFrame()
        {
            VectorTrackInfo info = new VectorTrackInfo();
            int r = 0;
            for (int i = 0; i < m_lisScriptFrame.Count; i++)
            {
                if (FishTrackUtil.GetTrackInfoByID
                    (m_lisScriptFrame[i].iTrackID, m_lisScriptFrame[i].bBigFish, ref info) != BY_FishTrack.TrackType.TRACK_UNKNOW)
                {
                    if (r < info.vTrackPoint.Count + m_lisScriptFrame[i].iActFrameIndex)
                    {
                        r = info.vTrackPoint.Count + m_lisScriptFrame[i].iActFrameIndex;
                    }
                }
            }
            return r;
        }
    }
}
