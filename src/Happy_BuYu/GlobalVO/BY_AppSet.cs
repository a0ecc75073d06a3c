namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 应用设置.
    /// </summary>
    public class BY_AppSet
    {
        /// <summary>
        /// The hall run modes (BY_CenterServerManage.runType_Init) in which matches open at any
        /// hour, the same three numbers the double miner arena checks.
        /// </summary>
        public enum RunType
        {
            ENUM_ROOM_MODEL_HALL_DEFAULT = 2,
            ENUM_ROOM_MODEL_HALL_INTERFLOW_SMALL = 7,
            ENUM_ROOM_MODEL_HALL_ONLYONE = 12,
        }
    }
}
