// Stand-in for the GCloud Dolphin update service (IIPS): asked for the newest version of the app, it
// knows none newer than the one running, so it answers that there is no update.
using UnityEngine;

namespace IIPSMobile
{
    public class IIPSMobileErrorCodeCheck
    {
        public enum error_type
        {
            error_type_none = 0,
            error_type_network = 1,
            error_type_no_space = 2
        }
    }

    /// <summary>What the update service tells the game; the game derives its receiver from it.</summary>
    public abstract class IIPSMobileVersionCallBack
    {
        public enum VERSIONSTAGE
        {
            VS_CheckAppVersion = 1,
            VS_DownloadApp = 2,
            VS_Done = 3
        }

        /// <summary>The newest version the service has, and whether the running version is that one.</summary>
        public abstract void OnNewVersionInfo(string newestVersion, bool isCurrentNewest);
    }

    public static class IIPSMobileVersion
    {
        public static void CheckAppVersion(string runningVersion, IIPSMobileVersionCallBack callBack)
        {
            Debug.Log("Dolphin: version " + runningVersion + " is the newest, no update");
            callBack.OnNewVersionInfo(runningVersion, true);
        }
    }
}
