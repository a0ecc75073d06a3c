using System.Collections.Generic;

namespace PokerCommon.Resource
{
    /// <summary>
    /// Contract for scanning assets, polling for completion and returning the collected path
    /// strings.
    /// </summary>
    public interface IAssetScanMode
    {
        void ScanningAssert();
        bool IsDone();
        List<string> GetAssertPath();
    }
}
