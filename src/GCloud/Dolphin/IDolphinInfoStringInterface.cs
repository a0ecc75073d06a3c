/*
 * Turns a version stage and update type into status text, passing isDownloading by reference.
 */
namespace GCloud.Dolphin
{
    public interface IDolphinInfoStringInterface
    {
        string GetUpdateInfoString(IIPSMobile.IIPSMobileVersionCallBack.VERSIONSTAGE curVersionStage, UpdateType updatetype, ref bool isDownloading);
    }
}
