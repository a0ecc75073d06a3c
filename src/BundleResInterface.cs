/// <summary>
/// The caller of BundleResDownload: told the result of the bundle list check and download, when the
/// download starts, and when the bundles are ready to load.
/// </summary>
public interface BundleResInterface
{
    void OnDownloadBdResult(BundleResDownload.ErrorCode_BundleRes err);
    void OnStartDownloadBd();
    void OnBundlesReady(BundleResDownload.ErrorCode_BundleRes err);
}
