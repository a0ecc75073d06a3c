/*
 * Callback type that takes the BY_BasePanel it concerns.
 */
namespace Happy_BuYu.UITool
{
    public delegate void InitFinalCallBack(BY_BasePanel basePanel);
}
