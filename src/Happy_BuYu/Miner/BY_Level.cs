namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 关卡状态
    /// </summary>
    public class BY_Level
    {
        /// <summary>
        /// 关卡开启状态（BY_MinerLevelBase.mIsOpen的值）
        /// </summary>
        public enum OpenType
        {
            OT_OPEN = 1
        }
    }
}
