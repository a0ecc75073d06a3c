/*
 * Drives seagulls over the lobby island: a 0.05-second repeating tick advances each seagull and
 * destroys those marked finished, while spawning begins after three seconds and puts each new
 * seagull on a free track.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Lobby;


public class BY_LbIslandOtherEff : MonoBehaviour {

    public static BY_LbIslandOtherEff self;

    private List<BY_LbSeaMew> m_lisSeamew = new List<BY_LbSeaMew>();

    void Awake()
    {
        self = this;

        InvokeRepeating("UpdateSeamew", 1.0f, 0.05f);
        Invoke("CreateSeamew", 3.0f);
    }

    public void UpdateSeamew()
    {
        // Walks backwards so that RemoveAt does not shift entries not yet visited.
        for (int i = m_lisSeamew.Count - 1; i >= 0; i--)
        {
            if (m_lisSeamew[i].m_bFinished)
            {
                m_lisSeamew[i].DestroySeamew();
                m_lisSeamew.RemoveAt(i);
            }
            else
            {
                m_lisSeamew[i].UpdateSeamew();
            }
        }
    }

    
    /*
     * Creates seamew
     */
    public void CreateSeamew()
    {
        int seamewCount = 1;
        // When already have swimming seagull
        if (m_lisSeamew.Count > 0)
        {
            // Integer Random.Range excludes its maximum, so this yields 0 or 1.
            seamewCount = Random.Range(0, 2);
        }

        for (int i = 0; i < seamewCount; i++)
        {
			// Get the free seagull track
            BossAppearTrack track = SeamewTrackManage.GetFreeSeamewTrack();
            // No seagull is added when every track is taken.
            if (track != null)
            {
                BY_LbSeaMew seamew = new BY_LbSeaMew(BY_LbIslandPanel.instance.m_goIsland, track);
                m_lisSeamew.Add(seamew);
            }
        }
        
        // The integer overload gives a delay of 5 to 14 seconds.
        BY_LbIslandPanel.instance.Invoke("CreateSeamew", Random.Range(5, 15));
    }
}
