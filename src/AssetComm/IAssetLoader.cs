namespace AssetComm
{
    /// <summary>
    /// What every loader does: paths are joined to the base path; loaded assets are kept until unloaded.
    /// </summary>
    public interface IAssetLoader
    {
        void SetBasePath(string strPath);
        void UnloadAsset(string strPath);
        void UnloadAllAsset();
        void FreeMemory();
    }

    /// <summary>
    /// Loads at once and returns the asset (null when it cannot be loaded).
    /// </summary>
    public interface IAssetSyncLoader : IAssetLoader
    {
        byte[] LoadByteSync(string strPath);
        object LoadAssetSyncFullPath(string strFullPath);
        object LoadAssetSync(string strPath);
        object LoadAssetSync(string strPath, string strSubAsset);
    }

    /// <summary>
    /// Loads over the following frames and calls back once the content is there.
    /// </summary>
    public interface IAssetAsyncLoader : IAssetLoader
    {
        void SetDefCallBack(LoadCallBack pCallBack);
        void UnRegCallBack(string strPath, LoadCallBack pCallBack);
        void LoadAsync(string strPath);
        void LoadAsync(string strPath, LoadCallBack pCallBack);
    }

    /// <summary>
    /// Called with the requested path and its content; returning true means done, so it is not called again.
    /// </summary>
    public delegate bool LoadCallBack(string strPath, AssetContent content);

    /// <summary>
    /// Whether assets given by an http:// path may be fetched.
    /// </summary>
    public enum RemoteAssetSupport
    {
        NO,
        WIFI_ONLY,
        ALWAYS,
    }
}
