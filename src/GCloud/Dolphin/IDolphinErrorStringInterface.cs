/*
 * Maps an update error type from IIPSMobile's error-code checker to display text.
 */
namespace GCloud.Dolphin
{
    public interface IDolphinErrorStringInterface
    {
        string GetUpdateErrorString(IIPSMobile.IIPSMobileErrorCodeCheck.error_type errortype);
    }
}
