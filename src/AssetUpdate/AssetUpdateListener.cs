namespace AssetUpdate
{
    /// <summary>
    /// Told by an AssetUpdater when a file is downloaded, when the resource lists are compared, and when
    /// every changed file is in.
    /// </summary>
    public interface AssetUpdateListener
    {
        void fireDownloadFinished(AssetUpdater updater, DownloadInfo info);
        void fireDifferFinished(AssetUpdater updater, DownloadErrorType errorType);
        void fireAllFinished(AssetUpdater updater);
    }

    public enum DownloadFileType
    {
        // 资源列表文件
        MD5_FILE,
        // 资源文件
        COMMON_FILE,
    }

    /// <summary>
    /// How far a download got: a request that fails stays SOCKET_ERROR, one whose local file cannot be
    /// written stays FILE_OPEN_FAILED.
    /// </summary>
    public enum DownloadErrorType
    {
        OK,
        SOCKET_ERROR,
        FILE_OPEN_FAILED,
        DIFFER_FAILED,
    }
}
