namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 水族箱仓库的页签: the storage's pages (AQ_Storage.UpdatePage) and, by the same numbers, the
    /// bottom bar's storage hints (AQ_Bottom.SetStoreRedPoint: new fish, new furniture, exchange).
    /// </summary>
    public enum EStroage
    {
        fish = 1,
        funiture = 2,
        piece = 3,
    }

    /// <summary>水族箱商店的页签 (AQ_Shop.UpdatePage): fish, items and furniture, exchange.</summary>
    public enum ETab
    {
        fish = 0,
        item = 1,
        exchange = 2,
    }
}
