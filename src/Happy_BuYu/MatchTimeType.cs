namespace Happy_BuYu
{
    /// <summary>
    /// 每日赛的开赛方式 (dailyMatchTime.xml 第3列)
    /// </summary>
    public enum MatchTimeType : byte
    {
        OneDayTime = 1,         // 每天按时段开赛
        AssignTimeWeek = 2,     // 定时赛: 每周指定几天开赛
    }

    /// <summary>
    /// 游客是否可参加 (dailyMatchTime.xml 第18列)
    /// </summary>
    public enum EGestType : byte
    {
        Off = 0,
        On = 1,
    }
}
