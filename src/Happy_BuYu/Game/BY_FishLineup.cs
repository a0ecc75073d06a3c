/*
 * Tracks frame progress through a lineup, which is a list of frame windows, each holding fish
 * entries with activation frames. Reset sets the current frame and the start of the window that
 * contains it. Each Update advances one frame, reports whether that frame falls in any window, and
 * appends to the caller's list an entry for each fish whose activation frame equals the offset
 * from its window's start.
 */
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_FishLineup
    {
        private const string TAG = "BY_FishLineup ";
        private int m_iNowFrmameIndex;
        private int m_iNowLineupID;
        private int m_iNowStartFrame;

        public BY_FishLineup()
        {

        }

        public void Reset(int iLineupID, int iNowActFrame)
        {
            // If the lineup is unknown or no window contains the frame, m_iNowStartFrame keeps its
            // previous value.
            m_iNowFrmameIndex = iNowActFrame;
            m_iNowLineupID = iLineupID;

            List<LineupInfoDef> refListLineupInfo = FishLineupUtil.GetLineUp(m_iNowLineupID);
            if (refListLineupInfo == null)
            {
                return;
            }

            for (int i = 0; i < refListLineupInfo.Count; i++)
            {
                if (m_iNowFrmameIndex >= refListLineupInfo[i].iStartFrame &&
                    m_iNowFrmameIndex <= refListLineupInfo[i].iEndFrame)
                {
                    m_iNowStartFrame = refListLineupInfo[i].iStartFrame;
                    break;
                }
            }
        }

        public void Update(ref bool bInLineupFrame, List<FishInLineupDef> vcNeedCreateScript)
        {
            // The increment comes first, so the first Update after Reset(id, f) handles frame f +
            // 1.
            m_iNowFrmameIndex++;

            bInLineupFrame = false;

            List<LineupInfoDef> refListLineupInfo = FishLineupUtil.GetLineUp(m_iNowLineupID);
            if (refListLineupInfo == null)
            {
                return;
            }
            // All windows are scanned, so overlapping windows can each add entries, and the last
            // matching window sets m_iNowStartFrame.
            for (int i = 0; i < refListLineupInfo.Count; i++)
            {
                if (m_iNowFrmameIndex >= refListLineupInfo[i].iStartFrame &&
                    m_iNowFrmameIndex <= refListLineupInfo[i].iEndFrame)
                {
                    m_iNowStartFrame = refListLineupInfo[i].iStartFrame;

                    bInLineupFrame = true;

                    // Offset within the window: for a window starting at 200 and frame 205,
                    // entries whose iActFrame is 5 are added.
                    int iRelativeIndx = m_iNowFrmameIndex - refListLineupInfo[i].iStartFrame;

                    for (int j = 0; j < refListLineupInfo[i].vcFishLineup.Count; j++)
                    {
                        if (refListLineupInfo[i].vcFishLineup[j].iActFrame == iRelativeIndx)
                        {
                            // A new FishInLineupDef built from the entry is appended; the caller's
                            // list is never cleared here.
                            vcNeedCreateScript.Add(new FishInLineupDef(refListLineupInfo[i].vcFishLineup[j]));

                        }
                    }
                }
            }
        }

        public int GetNowStartFrame()
        {
            return m_iNowStartFrame;
        }
    }
}
