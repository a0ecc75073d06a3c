using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

/// <summary>
/// 关卡: the level being played (curCustom, the row customIndex of the level table) as waves of
/// fish (fishTeamList, in time order; fishDataIndex the next wave to come). Each lineup entry of
/// the table (time ms, fish row, track, speed) is one fish; entries of the same time make a wave.
/// </summary>
public class AO_Custom
{
    public static AO_Custom curCustom;
    public static int customIndex;

    public List<FishTeam> fishTeamList = new List<FishTeam>();
    public int fishDataIndex;
    /// <summary>How many bullets the level gives.</summary>
    public int bulletCountMax;

    public class FishTeam
    {
        public int time;
        public List<FishData> fishDataList = new List<FishData>();

        /// <summary>Seconds after the level starts.</summary>
        public float GetTime()
        {
            return time / 1000f;
        }

        /// <summary>One fish of a wave: its row of the fish table, with the lineup's track and speed.</summary>
        public class FishData
        {
            public int fishNum;
            public float modelScale;
            public int score;
            public int hpValue;
            public int dropItemId;
            public int dropItemAmount;
            public int odds;
            public int maxDropAmount;
            public int atkValue;
            public int trackNum;
            public int speed;

            public FishData(AdvanceOnSGameData row, int trackNum, int speed)
            {
                fishNum = row.fishNum;
                modelScale = row.modelScale;
                score = row.score;
                hpValue = row.hpValue;
                dropItemId = row.dropItemId;
                dropItemAmount = row.dropItemAmount;
                odds = row.odds;
                maxDropAmount = row.maxDropAmount;
                atkValue = row.atkValue;
                this.trackNum = trackNum;
                this.speed = speed;
            }

            public int GetScore()
            {
                return score;
            }

            /// <summary>How hard it hits the gun: 0 light (below 10), 1 (below 30), 2 heavy.</summary>
            public int GetFishAtkPhase()
            {
                return atkValue < 10 ? 0 : atkValue < 30 ? 1 : 2;
            }
        }
    }

    /// <summary>Makes curCustom from row index of the level table.</summary>
    public static void Load(int index)
    {
        customIndex = index;
        AdvanceOnCustoms row = AO_Data.m_listAdvanceOnCustomsAttri[index];
        AO_Custom custom = new AO_Custom();
        custom.bulletCountMax = row.bulletCountMax;
        for (int i = 0; i < row.timeList.Count; i++)
        {
            FishTeam team = custom.fishTeamList.Find(t => t.time == row.timeList[i]);
            if (team == null)
            {
                team = new FishTeam { time = row.timeList[i] };
                custom.fishTeamList.Add(team);
            }
            AdvanceOnSGameData fish = AO_Data.GetFishAdvanceOnSGameData(row.numList[i]);
            team.fishDataList.Add(new FishTeam.FishData(fish, row.trackNumList[i], row.speedList[i]));
        }
        custom.fishTeamList.Sort((a, b) => a.time.CompareTo(b.time));
        curCustom = custom;
    }

    public static void Clear()
    {
        curCustom = null;
    }
}
