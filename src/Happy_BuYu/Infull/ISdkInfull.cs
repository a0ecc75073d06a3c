/*
 * Callback type that receives a single string of information.
 */
namespace Happy_BuYu.Infull
{
    public delegate void SdkInfullCallBack(string strInfo);
}
