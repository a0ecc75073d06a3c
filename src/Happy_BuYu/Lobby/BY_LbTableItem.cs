using PokerCommon.Model.GlobalData;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅的桌子数据: the lobby sits at no table, so it keeps the base table's fields only.
    /// </summary>
    public class BY_LbTableItem : FactoryTableItem
    {
    }
}
