namespace PokerCommon.NMTable.Model
{
    public class Define
    {
        /// <summary>
        /// 关卡通知的阶段(UdpTollGateNoticeDef.cShowEffect低2位)
        /// </summary>
        public enum FieldStep
        {
            InField = 0,                    // 过关: 鱼离场, 鱼潮将至
        }
    }
}
