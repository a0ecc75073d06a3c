namespace Happy_BuYu.Data
{
    /// <summary>
    /// 鱼轨迹数据资源(Game/speUse/track): the packed big, small and grampus tracks of FishTrackData.
    /// </summary>
    public class BY_FishTrackData : FishTrackData
    {
    }
}
